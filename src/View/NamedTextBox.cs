/*
 * A captioned text box: a label docked on top and a text box filling the rest. Forms set the
 * caption, fonts, password masking, length limit and multiline mode through this one control. Text
 * and Focused are overridden to mean the inner box, so Text returns what was typed, not the
 * caption. Every change of that text is forwarded as OnValueChanged.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ServiceConfig.View
{
    /// <summary>
    /// A text box under its caption. OnValueChanged is raised on every change of the text.
    /// </summary>
    public class NamedTextBox : UserControl
    {
        public delegate void ValueChangedHandler();
        public event ValueChangedHandler OnValueChanged;

        private Label Title;
        private TextBox Box;

        public NamedTextBox()
        {
            Title = new Label();
            Title.Dock = DockStyle.Top;
            Title.Height = 18;
            Box = new TextBox();
            Box.Dock = DockStyle.Fill;
            // This fires on typing and also when Text is set from code, so a form that loads a
            // value into the box gets its own handler called.
            Box.TextChanged += (s, e) => OnValueChanged?.Invoke();
            Controls.Add(Box);
            // Title is added last, so it is docked first and keeps the top 18 pixels, and Box
            // fills what is left.
            Controls.Add(Title);
            // This is the default size: 18 pixels for the caption, the rest for one line of text.
            Size = new Size(300, 46);
        }

        public string Header
        {
            get { return Title.Text; }
            set { Title.Text = value; }
        }

        public Font TitleFont
        {
            get { return Title.Font; }
            set { Title.Font = value; }
        }

        public Font BoxFont
        {
            get { return Box.Font; }
            set { Box.Font = value; }
        }

        public bool IsPassword
        {
            get { return Box.UseSystemPasswordChar; }
            set { Box.UseSystemPasswordChar = value; }
        }

        public int MaxChars
        {
            get { return Box.MaxLength; }
            set { Box.MaxLength = value; }
        }

        public bool Multiline
        {
            get { return Box.Multiline; }
            set
            {
                Box.Multiline = value;
                // The scroll bar follows the mode, so a single-line box never shows one.
                Box.ScrollBars = value ? ScrollBars.Vertical : ScrollBars.None;
            }
        }

        public override string Text
        {
            get { return Box.Text; }
            // Setting a different value raises OnValueChanged through TextChanged.
            set { Box.Text = value; }
        }

        /// <summary>
        /// True while the text box has the focus.
        /// </summary>
        public override bool Focused
        {
            get { return Box.Focused; }
        }
    }
}
