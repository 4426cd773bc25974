using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ServiceConfig.View
{
    /// <summary>
    /// An image under its caption.
    /// </summary>
    public class NamedIcon : UserControl
    {
        private Label Title;
        private PictureBox Picture;

        public NamedIcon()
        {
            Title = new Label();
            Title.Dock = DockStyle.Top;
            Title.Height = 18;
            Title.Font = new Font("Calibri", 9.75F, FontStyle.Bold);
            Picture = new PictureBox();
            Picture.Dock = DockStyle.Fill;
            Controls.Add(Picture);
            Controls.Add(Title);
        }

        public string Header
        {
            get { return Title.Text; }
            set { Title.Text = value; }
        }

        public Image Icon
        {
            get { return Picture.Image; }
            set { Picture.Image = value; }
        }

        public BorderStyle IconBorder
        {
            get { return Picture.BorderStyle; }
            set { Picture.BorderStyle = value; }
        }

        public PictureBoxSizeMode IconSizeMode
        {
            get { return Picture.SizeMode; }
            set { Picture.SizeMode = value; }
        }

        /// <summary>
        /// Shows the image file zoomed to fit; an empty or missing path clears the image.
        /// </summary>
        public void SetIconFromFile(string path)
        {
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                // Through a stream, as Mono maps a path's \ only for file access.
                Icon = Image.FromStream(File.OpenRead(path));
                IconSizeMode = PictureBoxSizeMode.Zoom;
            }
            else
            {
                Icon = null;
                IconSizeMode = PictureBoxSizeMode.CenterImage;
            }
        }
    }
}
