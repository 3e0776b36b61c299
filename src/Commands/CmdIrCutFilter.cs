/*
 * Picks one of three fixed modes for the command. CreateUI adds a label and a non-editable
 * drop-down holding auto, on and off, and GetCommandUri sends the selected item.
 */
using System.Windows.Forms;
using System.Drawing;

using VAPIXProtocol.Properties;

namespace VAPIXProtocol.Commands
{
	public class CmdIrCutFilter : CmdBase
	{
		public CmdIrCutFilter(string p, TreeView tvparams)
			: base(p, tvparams)
		{
		}

		public override string GetCommandUri(Control container)
		{
			// The new combo box starts with nothing selected, so the request sends "auto" until
			// the user picks an entry.
			string value = "auto";

			foreach (Control c in container.Controls)
			{
				ComboBox cb = c as ComboBox;

				if (cb != null && cb.SelectedItem != null)
				{
					value = cb.SelectedItem.ToString();
				}
			}

			return "axis-cgi/com/ptz.cgi?" + Command + "=" + value;
		}

		public override void CreateUI(Control container)
		{
			base.CreateUI(container);

			Label l = new Label();
			l.AutoSize = true;
			l.Text = UIResources.LAB_MOVE;
			l.Font = new Font("Arial", 9.0f, FontStyle.Bold);
			container.Controls.Add(l);
			l.Left = 16;
			l.Top = (container.Height - l.Height) / 2;

			ComboBox cb = new ComboBox();
			// DropDownList stops free typing, so the sent value is always one of the three items
			// and needs no URL encoding.
			cb.DropDownStyle = ComboBoxStyle.DropDownList;
			cb.Items.Add("auto");
			cb.Items.Add("on");
			cb.Items.Add("off");
			container.Controls.Add(cb);
			cb.Left = l.Right + 4;
			cb.Top = (container.Height - cb.Height) / 2;
		}

		protected override void ReadParams()
		{
		}
	}
}
