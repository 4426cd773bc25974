/*
 * Puts a caption label above a DateTimePicker and keeps its own _value, so DateAndTime can hold
 * values the picker cannot show. The setter stores the value, then shows it clamped to the
 * picker's range while _setting is true, so the resulting ValueChanged leaves _value alone.
 * Changes made by the user copy the picker's value into _value. OnValueChanged fires in both
 * cases.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceConfig.View
{
    /// <summary>
    /// A date and time under its caption. DateAndTime keeps any value, DateTime.MinValue (not
    /// set) included, though the picker can only show dates from 1753 on.
    /// </summary>
    public class NamedDateTime : UserControl
    {
        public delegate void ValueChangedHandler();
        public event ValueChangedHandler OnValueChanged;

        private Label Title;
        private DateTimePicker Picker;
        private DateTime _value;
        /// <summary>
        /// True only while the DateAndTime setter is updating the picker.
        /// </summary>
        private bool _setting;

        public NamedDateTime()
        {
            Title = new Label();
            Title.Dock = DockStyle.Top;
            Title.Height = 18;
            Picker = new DateTimePicker();
            Picker.Dock = DockStyle.Fill;
            Picker.Format = DateTimePickerFormat.Custom;
            Picker.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            Picker.ValueChanged += Picker_ValueChanged;
            Controls.Add(Picker);
            Controls.Add(Title);
            // Until DateAndTime is set, it returns the picker's starting value rather than the
            // DateTime default.
            _value = Picker.Value;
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
            get { return Picker.Font; }
            set { Picker.Font = value; }
        }

        public DateTime DateAndTime
        {
            get { return _value; }
            set
            {
                _value = value;
                _setting = true;
                // For example, DateTime.MinValue is below MinDate, so the picker shows MinDate
                // while _value keeps MinValue.
                Picker.Value = value < Picker.MinDate ? Picker.MinDate : value > Picker.MaxDate ? Picker.MaxDate : value;
                _setting = false;
            }
        }

        private void Picker_ValueChanged(object sender, EventArgs e)
        {
            if (!_setting)
            {
                // Only a change the user made is copied. During a set, _value already holds the
                // unclamped value.
                _value = Picker.Value;
            }
            // Also raised for a change caused by the setter, but only when the picker's value
            // actually changed.
            OnValueChanged?.Invoke();
        }
    }
}
