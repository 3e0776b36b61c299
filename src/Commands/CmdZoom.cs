/*
 * Builds an absolute-zoom request for ptz.cgi. CreateUI adds a bold label and a spin box limited
 * to 1..9999, and GetCommandUri reads that spin box back from the same container after CreateUI
 * has filled it.
 */
using System.Windows.Forms;

namespace VAPIXProtocol.Commands
{
    public class CmdZoom : CmdBase
    {
        public CmdZoom(string p, TreeView tvparams) : base(p, tvparams) { }

        public override string GetCommandUri(Control container)
        {
            // Defaults to 1, the spin box minimum, so a container lacking a NumericUpDown still
            // yields Command=1 rather than an out-of-range 0.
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
            l.Text = Properties.UIResources.LAB_ZOOM;
            l.Font = new System.Drawing.Font("Arial", 9.0f, System.Drawing.FontStyle.Bold);
            container.Controls.Add(l);
            l.Left = 16;
            l.Top = (container.Height - l.Height) / 2;

            NumericUpDown nud = new NumericUpDown();
            nud.Minimum = 1;
            nud.Maximum = 9999;
            nud.Value = 1;
            container.Controls.Add(nud);
            nud.Left = l.Right + 4;
            // The spin box is centred like the label: a 40-pixel container and a 20-pixel box give
            // Top 10.
            nud.Top = (container.Height - nud.Height) / 2;
        }

        protected override void ReadParams()
        {
        }
    }
}
