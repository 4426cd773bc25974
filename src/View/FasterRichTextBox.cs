/*
 * A RichTextBox that turns on double buffering once created and appends text in a chosen font and
 * color.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ServiceConfig.View
{
    public class FasterRichTextBox : RichTextBox
    {
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// An empty selection at the end limits the formatting to the appended text. The earlier
        /// selection font and color are restored afterward.
        /// </summary>
        public void AppendTextWithFont(string text, Font font, Color color)
        {
            Font old_font = SelectionFont;
            Color old_color = SelectionColor;
            this.SelectionStart = this.TextLength;
            this.SelectionLength = 0;
            this.SelectionColor = color;
            this.SelectionFont = font;
            this.AppendText(text);
            this.SelectionColor = old_color;
            this.SelectionFont = old_font;
        }
    
    }
}
