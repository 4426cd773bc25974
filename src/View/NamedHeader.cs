/*
 * A steel-blue strip whose white, bold, left-aligned label fills it and shows Header centred
 * vertically.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ServiceConfig.View
{
    /// <summary>
    /// A one-line caption bar over a part of a view.
    /// </summary>
    public class NamedHeader : UserControl
    {
        private Label HeaderLabel;

        public NamedHeader()
        {
            HeaderLabel = new Label();
            HeaderLabel.Dock = DockStyle.Fill;
            HeaderLabel.TextAlign = ContentAlignment.MiddleLeft;
            HeaderLabel.Font = new Font("Calibri", 12F, FontStyle.Bold);
            HeaderLabel.ForeColor = Color.White;
            BackColor = Color.SteelBlue;
            // This is only the default size; forms set their own, as NewRichPresenceForm does with
            // 295 by 28.
            Size = new Size(300, 28);
            Controls.Add(HeaderLabel);
        }

        public string Header
        {
            get { return HeaderLabel.Text; }
            set { HeaderLabel.Text = value; }
        }
    }
}
