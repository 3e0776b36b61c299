/*
 * Offers a list of named moves taken from the construction parameter. The constructor parses the
 * moves, CreateUI fills a drop-down with them, and GetCommandUri sends the chosen one after the
 * PTZ path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using VAPIXProtocol.Properties;

namespace VAPIXProtocol.Commands
{
	public class CmdMove : CmdBase
	{
		private List<string> _lmoves = null;

		public CmdMove(string p, TreeView tvparams)
			: base(p, tvparams)
		{
			// Read the available moves from the parameter: {move1|move2|...}
			string[] _params = p.Replace("{", "").Replace("}", "").Replace(" ", "").Split('|');
			// For example, "{home | up|down}" yields home, up and down, while "{}" yields a single
			// empty entry.
			_lmoves = new List<string>(_params);
		}

		public override string GetCommandUri(Control container)
		{
			// Nothing is selected at first, so "home" is sent until the user chooses. The chosen
			// text is appended without URL encoding.
			string value = "home";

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
			cb.DropDownStyle = ComboBoxStyle.DropDownList;
			cb.Items.AddRange(_lmoves.ToArray());
			container.Controls.Add(cb);
			cb.Left = l.Right + 4;
			cb.Top = (container.Height - cb.Height) / 2;
		}

		protected override void ReadParams()
		{
		}
	}
}
