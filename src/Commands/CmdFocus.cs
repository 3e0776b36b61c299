/*
 * Builds a PTZ request with one numeric argument taken from a spin box. CreateUI adds a bold label
 * and a spin box limited to 1–9999 to the container. GetCommandUri later reads that box back to
 * form the query.
 */
using System.Windows.Forms;
using System.Drawing;

using VAPIXProtocol.Properties;

namespace VAPIXProtocol.Commands
{
	public class CmdFocus : CmdBase
	{
		public CmdFocus(string p, TreeView tvparams)
			: base(p, tvparams)
		{
		}

		public override string GetCommandUri(Control container)
		{
			int value = 1;

			// Every child is scanned, so if several spin boxes exist the last one wins; with none,
			// the request carries the default 1.
			foreach (Control c in container.Controls)
			{
				NumericUpDown ud = c as NumericUpDown;

				if (ud != null)
				{
					value = (int)ud.Value;
				}
			}

			return "axis-cgi/com/ptz.cgi?" + Command + "=" + value.ToString();
		}

		public override void CreateUI(Control container)
		{
			base.CreateUI(container);

			Label l = new Label();
			l.AutoSize = true;
			l.Text = UIResources.LAB_FOCUS;
			l.Font = new Font("Arial", 9.0f, FontStyle.Bold);
			container.Controls.Add(l);
			l.Left = 16;
			// Integer division centres the label vertically, e.g. a container height of 30 and a
			// label height of 15 give Top 7.
			l.Top = (container.Height - l.Height) / 2;

			NumericUpDown ud = new NumericUpDown();
			ud.Minimum = 1;
			ud.Maximum = 9999;
			ud.Value = 1;
			container.Controls.Add(ud);
			ud.Left = l.Right + 4;
			ud.Top = (container.Height - ud.Height) / 2;
		}

		protected override void ReadParams()
		{
		}
	}
}
