/*
 * Sets an absolute iris value. CreateUI puts a bold label and a spin box limited to 1–9999 in the
 * container, and GetCommandUri turns the box's value into a "Command=value" PTZ query.
 */
using System.Windows.Forms;
using System.Drawing;

using VAPIXProtocol.Properties;

namespace VAPIXProtocol.Commands
{
	public class CmdIris : CmdBase
	{
		public CmdIris(string p, TreeView tvparams)
			: base(p, tvparams)
		{
		}

		public override string GetCommandUri(Control container)
		{
			int value = 1;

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
			l.Text = UIResources.LAB_IRIS;
			l.Font = new Font("Arial", 9.0f, FontStyle.Bold);
			container.Controls.Add(l);
			l.Left = 16;
			l.Top = (container.Height - l.Height) / 2;

			NumericUpDown ud = new NumericUpDown();
			ud.Minimum = 1;
			ud.Maximum = 9999;
			ud.Value = 1;
			container.Controls.Add(ud);
			// The spin box sits 4 pixels to the right of the label's right edge and is centred
			// vertically in the same way as the label.
			ud.Left = l.Right + 4;
			ud.Top = (container.Height - ud.Height) / 2;
		}

		protected override void ReadParams()
		{
		}
	}
}
