/*
 * Builds a pan/tilt speed request for ptz.cgi. CreateUI adds a bold label and a spin box limited
 * to 1..100, and GetCommandUri reads that spin box back from the same container afterwards, so the
 * two must share a container.
 */
using System.Windows.Forms;

namespace VAPIXProtocol.Commands
{
    public class CmdSpeed : CmdBase
    {
        public CmdSpeed(string p, TreeView tvparams) : base(p, tvparams) { }

        public override string GetCommandUri(Control container)
        {
            // Starts at 1, the spin box minimum, so a container without a NumericUpDown still
            // gives the lowest value the UI allows, as in Command=1.
            int val = 1;
            foreach(Control c in container.Controls)
            {
                NumericUpDown nud = c as NumericUpDown;
                if (nud != null)
                {
                    val = (int)nud.Value;
                }
            }

            return @"axis-cgi/com/ptz.cgi?" + Command + @"=" + val.ToString();
        }

        public override void CreateUI(Control container)
        {
            base.CreateUI(container);

            Label l = new Label();
            l.AutoSize = true;
            l.Text = Properties.UIResources.LAB_SPEED;
            l.Font = new System.Drawing.Font("Arial", 9.0f, System.Drawing.FontStyle.Bold);
            container.Controls.Add(l);
            l.Left = 16;
            l.Top = (container.Height - l.Height) / 2;

            NumericUpDown nud = new NumericUpDown();
            nud.Minimum = 1;
            nud.Maximum = 100;
            nud.Value = 1;
            container.Controls.Add(nud);
            // Places the spin box 4 pixels right of the label's right edge: a label ending at x=90
            // puts it at x=94.
            nud.Left = l.Right + 4;
            nud.Top = (container.Height - nud.Height) / 2;
        }

        protected override void ReadParams()
        {
        }
    }
}
