/*
 * A captioned drop-down: a bold label docked above a list that accepts only its own items. Changes
 * to the list's selection are forwarded as OnValueChanged, so a form handles one event and never
 * touches the inner ComboBox. Items and selection pass straight through to that list.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServiceConfig.Model;

namespace ServiceConfig.View
{
    /// <summary>
    /// A drop-down list under its caption. OnValueChanged is raised when the choice changes.
    /// </summary>
    public class NamedDropdownBox : UserControl
    {
        public delegate void ValueChangedHandler();
        public event ValueChangedHandler OnValueChanged;

        private Label Title;
        private ComboBox Box;

        public NamedDropdownBox()
        {
            Title = new Label();
            Title.Dock = DockStyle.Top;
            Title.Height = 18;
            Title.Font = new Font("Calibri", 9.75F, FontStyle.Bold);
            Box = new ComboBox();
            Box.Dock = DockStyle.Top;
            Box.DropDownStyle = ComboBoxStyle.DropDownList;
            // This fires for every change of SelectedIndex, including changes made from code, such
            // as FillWithLanguages choosing the first item.
            Box.SelectedIndexChanged += (s, e) => OnValueChanged?.Invoke();
            // Docking is laid out from the last control added, so Title takes the top edge first
            // and Box sits right under it.
            Controls.Add(Box);
            Controls.Add(Title);
        }

        public string Header
        {
            get { return Title.Text; }
            set { Title.Text = value; }
        }

        public ComboBox.ObjectCollection Items
        {
            get { return Box.Items; }
        }

        public int SelectedIndex
        {
            get { return Box.SelectedIndex; }
            set { Box.SelectedIndex = value; }
        }

        public object SelectedItem
        {
            get { return Box.SelectedItem; }
            set { Box.SelectedItem = value; }
        }

        public void Add(object item)
        {
            Box.Items.Add(item);
        }

        /// <summary>
        /// Lists the languages in the order given and chooses the first.
        /// </summary>
        public void FillWithLanguages(List<Language> languages)
        {
            // Clearing leaves SelectedIndex at -1 until an item is chosen again.
            Box.Items.Clear();
            foreach (Language language in languages)
            {
                Box.Items.Add(language);
            }
            // With an empty list nothing is chosen, SelectedItem stays null and OnValueChanged is
            // not raised by this fill.
            if (Box.Items.Count > 0)
            {
                Box.SelectedIndex = 0;
            }
        }
    }
}
