// Stand-in replacement for the SourceGrid library's cell editors, written from how the callers
// in src/ use them.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace SourceGrid.Cells.Editors
{
    /// <summary>Edits a cell's value in a control laid over the cell (a text box unless
    /// overridden) and converts the edited text to the value type.</summary>
    public abstract class EditorBase
    {
        private System.Windows.Forms.TextBox textBox;

        internal EditorBase(Type valueType)
        {
            ValueType = valueType;
        }

        public bool EnableEdit { get; set; } = true;

        /// <summary>What starts editing; by default a double click, F2 or typing.</summary>
        public EditableMode EditableMode { get; set; } = EditableMode.DoubleClick | EditableMode.F2Key | EditableMode.AnyKey;

        internal Type ValueType { get; }

        internal Grid Owner { get; set; }

        internal System.Windows.Forms.TextBox TextBoxControl
        {
            get
            {
                if (textBox == null)
                {
                    textBox = new EditTextBox { BorderStyle = BorderStyle.FixedSingle };
                    textBox.KeyPress += OnTextKeyPress;
                    AttachEndEvents(textBox);
                }
                return textBox;
            }
        }

        internal virtual Control EditingControl => TextBoxControl;

        internal virtual void ShowValue(Cell cell)
        {
            TextBoxControl.Text = cell.DisplayText;
            TextBoxControl.SelectAll();
        }

        /// <summary>The key that started editing replaces the text, unless a KeyPress handler
        /// swallows it.</summary>
        internal virtual void TypeKey(char key)
        {
            TextBoxControl.Text = string.Empty;
            KeyPressEventArgs args = new KeyPressEventArgs(key);
            OnTextKeyPress(TextBoxControl, args);
            TextBoxControl.Text = args.Handled ? string.Empty : key.ToString();
            TextBoxControl.SelectionStart = TextBoxControl.Text.Length;
        }

        internal virtual void OnTextKeyPress(object sender, KeyPressEventArgs e)
        {
        }

        internal virtual bool TryGetEditedValue(out object value) => TryConvert(TextBoxControl.Text, out value);

        internal virtual bool TryConvert(string text, out object value)
        {
            value = text;
            if (ValueType == null || ValueType == typeof(string))
            {
                return true;
            }
            try
            {
                value = TypeDescriptor.GetConverter(ValueType).ConvertFromString(null, CultureInfo.CurrentCulture, text);
                return value != null;
            }
            catch (Exception)
            {
                // The converters wrap a parse failure in a plain Exception.
                return false;
            }
        }

        /// <summary>Enter applies the edit, Escape cancels it, leaving the control applies it.</summary>
        internal void AttachEndEvents(Control control)
        {
            control.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
                {
                    e.Handled = true;
                    Owner?.EndEditing(e.KeyCode == Keys.Enter);
                }
            };
            control.Leave += (sender, e) => Owner?.EndEditing(true);
        }

        /// <summary>The editing controls take Enter and Escape as input keys, so that they reach
        /// KeyDown instead of the form's buttons.</summary>
        internal static bool IsEndKey(Keys keyData) => keyData == Keys.Enter || keyData == Keys.Escape;

        private class EditTextBox : System.Windows.Forms.TextBox
        {
            protected override bool IsInputKey(Keys keyData) => IsEndKey(keyData) || base.IsInputKey(keyData);
        }
    }

    /// <summary>The editor of a Cell(value, Type): a text box converting to the type.</summary>
    internal class TypeEditor : EditorBase
    {
        public TypeEditor(Type valueType)
            : base(valueType)
        {
        }
    }

    /// <summary>A text box editor for numbers; an edit outside MinimumValue..MaximumValue is
    /// cancelled like text that does not convert.</summary>
    public class TextBoxNumeric : EditorBase
    {
        public TextBoxNumeric(Type valueType)
            : base(valueType)
        {
        }

        public object MinimumValue { get; set; }

        public object MaximumValue { get; set; }

        public System.Windows.Forms.TextBox Control => TextBoxControl;

        /// <summary>Raised for each key typed in the text box; Handled swallows the key.</summary>
        public event KeyPressEventHandler KeyPress;

        internal override void OnTextKeyPress(object sender, KeyPressEventArgs e) => KeyPress?.Invoke(sender, e);

        internal override bool TryConvert(string text, out object value)
        {
            if (!base.TryConvert(text, out value))
            {
                return false;
            }
            try
            {
                decimal number = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                return (MinimumValue == null || number >= Convert.ToDecimal(MinimumValue, CultureInfo.InvariantCulture))
                    && (MaximumValue == null || number <= Convert.ToDecimal(MaximumValue, CultureInfo.InvariantCulture));
            }
            catch (Exception exception) when (exception is FormatException || exception is InvalidCastException || exception is OverflowException)
            {
                return false;
            }
        }
    }

    public class ComboBox : EditorBase
    {
        private readonly System.Windows.Forms.ComboBox comboBox = new EditComboBox();
        private ICollection standardValues;

        public ComboBox(Type valueType)
            : base(valueType)
        {
            AttachEndEvents(comboBox);
            // A pick from the open list applies at once; Mono sets the picked item only after the
            // list has closed, so the edit ends on the next turn of the message loop.
            comboBox.DropDownClosed += (sender, e) => comboBox.BeginInvoke(new Action(() => Owner?.EndEditing(true)));
        }

        public ICollection StandardValues
        {
            get => standardValues;
            set
            {
                standardValues = value;
                comboBox.Items.Clear();
                foreach (object item in value ?? new object[0])
                {
                    comboBox.Items.Add(item);
                }
            }
        }

        public System.Windows.Forms.ComboBox Control => comboBox;

        internal override Control EditingControl => comboBox;

        internal override void ShowValue(Cell cell)
        {
            comboBox.SelectedIndex = FindItem(cell.DisplayText, false);
            if (comboBox.DropDownStyle != ComboBoxStyle.DropDownList)
            {
                comboBox.Text = cell.DisplayText;
            }
        }

        internal override void TypeKey(char key)
        {
            int index = FindItem(key.ToString(), true);
            if (index >= 0)
            {
                comboBox.SelectedIndex = index;
            }
        }

        internal override bool TryGetEditedValue(out object value)
        {
            value = comboBox.SelectedItem;
            if (value != null && (ValueType == null || ValueType.IsInstanceOfType(value)))
            {
                return true;
            }
            return TryConvert(value != null ? value.ToString() : comboBox.Text, out value);
        }

        private int FindItem(string text, bool prefix)
        {
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                string itemText = Convert.ToString(comboBox.Items[i], CultureInfo.CurrentCulture);
                if (prefix ? itemText.StartsWith(text, StringComparison.CurrentCultureIgnoreCase) : itemText == text)
                {
                    return i;
                }
            }
            return -1;
        }

        private class EditComboBox : System.Windows.Forms.ComboBox
        {
            protected override bool IsInputKey(Keys keyData) => IsEndKey(keyData) || base.IsInputKey(keyData);
        }
    }
}
