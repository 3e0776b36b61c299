/*
 * Builds a relative-tilt request for the ptz.cgi endpoint. CreateUI puts a bold label and a spin
 * box bounded to -360..360 into the container. GetCommandUri later reads that spin box back from
 * the same container, so CreateUI must have run on it first.
 */
using System.Windows.Forms;

namespace VAPIXProtocol.Commands
{
    public class CmdRTilt : CmdBase
    {
        public CmdRTilt(string p, TreeView tvparams) : base(p, tvparams) { }

        public override string GetCommandUri(Control container)
        {
            int val = 0;
            // Keeps the value of the last NumericUpDown it finds. If the container holds none, val
            // stays 0 and the request ends in Command=0.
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
            l.Text = Properties.UIResources.LAB_RELTILT;
            l.Font = new System.Drawing.Font("Arial", 9.0f, System.Drawing.FontStyle.Bold);
            container.Controls.Add(l);
            l.Left = 16;
            l.Top = (container.Height - l.Height) / 2;

            NumericUpDown nud = new NumericUpDown();
            nud.Minimum = -360;
            nud.Maximum = 360;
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
