/*
 * Sends an absolute pan angle. CreateUI adds a labelled spin box bounded to −180..180 that starts
 * at 0, and GetCommandUri appends its whole-number value to the PTZ query.
 */
using System.Windows.Forms;
using System.Drawing;

using VAPIXProtocol.Properties;

namespace VAPIXProtocol.Commands
{
	public class CmdPan : CmdBase
	{
		public CmdPan(string p, TreeView tvparams)
			: base(p, tvparams)
		{
		}

		public override string GetCommandUri(Control container)
		{
			// The default 0 is used only when the container holds no spin box. Negative angles
			// keep their sign, so −90 is sent as "=-90".
			int value = 0;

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
			l.Text = UIResources.LAB_PAN;
			l.Font = new Font("Arial", 9.0f, FontStyle.Bold);
			container.Controls.Add(l);
			l.Left = 16;
			l.Top = (container.Height - l.Height) / 2;

			NumericUpDown ud = new NumericUpDown();
			ud.Minimum = -180;
			ud.Maximum = 180;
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
