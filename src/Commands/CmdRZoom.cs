/*
 * Builds a relative-zoom request for ptz.cgi. CreateUI adds a bold label and a spin box limited to
 * -9999..9999, and GetCommandUri reads that spin box back out of the same container, so it must
 * follow CreateUI.
 */
using System.Windows.Forms;

namespace VAPIXProtocol.Commands
{
    public class CmdRZoom : CmdBase
    {
        public CmdRZoom(string p, TreeView tvparams) : base(p, tvparams) { }

        public override string GetCommandUri(Control container)
        {
            int val = 0;
            foreach(Control c in container.Controls)
            {
                NumericUpDown nud = c as NumericUpDown;
                if (nud != null)
                {
                    // The decimal value is cast to int. With the default of zero decimal places
                    // the box holds whole numbers, so -250 yields Command=-250.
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
            l.Text = Properties.UIResources.LAB_RELZOOM;
            l.Font = new System.Drawing.Font("Arial", 9.0f, System.Drawing.FontStyle.Bold);
            container.Controls.Add(l);
            l.Left = 16;
            // Centres the label vertically using integer division: a 40-pixel container and a
            // 15-pixel label give Top 12.
            l.Top = (container.Height - l.Height) / 2;

            NumericUpDown nud = new NumericUpDown();
            nud.Minimum = -9999;
            nud.Maximum = 9999;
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
