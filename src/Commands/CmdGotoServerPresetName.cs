/*
 * Sends a preset name typed by the user. CreateUI adds a labelled text box 100 pixels wide, and
 * GetCommandUri reads it back and appends it, URL-encoded, to the PTZ query.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using VAPIXProtocol.Properties;

namespace VAPIXProtocol.Commands
{
	public class CmdGotoServerPresetName : CmdBase
	{
		public CmdGotoServerPresetName(string p, TreeView tvparams)
			: base(p, tvparams)
		{
		}

		public override string GetCommandUri(Control container)
		{
			string value = "";

			foreach (Control c in container.Controls)
			{
				TextBox tx = c as TextBox;

				if (tx != null)
				{
					value = tx.Text;
				}
			}

			// EscapeDataString percent-encodes the text, so "Door 1" becomes "Door%201" and
			// characters such as & or = cannot split the query. An empty box yields a query ending
			// in "=".
			return "axis-cgi/com/ptz.cgi?" + Command + "=" + Uri.EscapeDataString(value);
		}

		public override void CreateUI(Control container)
		{
			base.CreateUI(container);

			Label l = new Label();
			l.AutoSize = true;
			l.Text = UIResources.LAB_NAME;
			l.Font = new Font("Arial", 9.0f, FontStyle.Bold);
			container.Controls.Add(l);
			l.Left = 16;
			l.Top = (container.Height - l.Height) / 2;

			TextBox tx = new TextBox();
			tx.Width = 100;
			container.Controls.Add(tx);
			tx.Left = l.Right + 4;
			tx.Top = (container.Height - tx.Height) / 2;
		}

		protected override void ReadParams()
		{
		}
	}
}
