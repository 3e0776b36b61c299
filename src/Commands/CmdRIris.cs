/*
 * Sends a relative iris step. CreateUI lays out a bold label and a spin box ranging from −9999 to
 * 9999, and GetCommandUri later reads that box to build "Command=value".
 */
using System.Windows.Forms;
using System.Drawing;

using VAPIXProtocol.Properties;

namespace VAPIXProtocol.Commands
{
	public class CmdRIris : CmdBase
	{
		public CmdRIris(string p, TreeView tvparams)
			: base(p, tvparams)
		{
		}

		public override string GetCommandUri(Control container)
		{
			int value = 0;

			// Any number of children may be present; the value comes from the last NumericUpDown,
			// and a negative step such as −25 is sent as "=-25".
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
			l.Text = UIResources.LAB_RELIRIS;
			l.Font = new Font("Arial", 9.0f, FontStyle.Bold);
			container.Controls.Add(l);
			l.Left = 16;
			l.Top = (container.Height - l.Height) / 2;

			NumericUpDown ud = new NumericUpDown();
			ud.Minimum = -9999;
			ud.Maximum = 9999;
			ud.Value = 0;
			container.Controls.Add(ud);
			ud.Left = l.Right + 4;
			ud.Top = (container.Height - ud.Height) / 2;
		}

		protected override void ReadParams()
		{
		}
	}
}
