/*
 * Builds an absolute-tilt request for ptz.cgi. CreateUI adds a bold label and a spin box bounded
 * to -180..180, and GetCommandUri reads that spin box back out of the same container, so CreateUI
 * must come first.
 */
using System.Windows.Forms;

namespace VAPIXProtocol.Commands
{
    public class CmdTilt : CmdBase
    {
        public CmdTilt(string p, TreeView tvparams) : base(p, tvparams) { }

        public override string GetCommandUri(Control container)
        {
            int val = 0;
            // Only the last NumericUpDown in the container counts. With none present, val stays 0,
            // giving Command=0.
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
            l.Text = Properties.UIResources.LAB_TILT;
            l.Font = new System.Drawing.Font("Arial", 9.0f, System.Drawing.FontStyle.Bold);
            container.Controls.Add(l);
            l.Left = 16;
            // Uses the same integer-division centring as the spin box below: a 30-pixel container
            // and a 15-pixel label give Top 7.
            l.Top = (container.Height - l.Height) / 2;

            NumericUpDown nud = new NumericUpDown();
            nud.Minimum = -180;
            nud.Maximum = 180;
            nud.Value = 0;
            container.Controls.Add(nud);
            nud.Left = l.Right + 4;
            nud.Top = (container.Height - nud.Height) / 2;
        }

        protected override void ReadParams()
        {
        }
    }
}
