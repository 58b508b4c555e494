/*
 * Builds a fixed-size WinForms dialog in code, with a caption label, a combo box and OK and Cancel
 * buttons. Callers set the title, label, style and item list through properties, show the dialog,
 * and read ComboBoxValueAsString after OK. Enter and Esc trigger the two buttons through
 * AcceptButton and CancelButton.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvtaDor.Dialogs
{
    /// <summary>
    /// Choice from a combo box (editable with ComboBoxStyle.DropDown); OK returns DialogResult.OK.
    /// </summary>
    public class DlgSimpleComboBox : Form
    {
        readonly Label label = new Label() { AutoSize = true, Location = new Point(10, 10) };
        readonly ComboBox comboBox = new ComboBox() { Location = new Point(10, 35), Width = 360 };

        public DlgSimpleComboBox()
        {
            var ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(210, 70) };
            var cancel = new Button() { Text = "Zrušit", DialogResult = DialogResult.Cancel, Location = new Point(295, 70) };
            // Because each button carries a DialogResult, clicking it closes a modal ShowDialog
            // with that result without needing a click handler.
            AcceptButton = ok;
            CancelButton = cancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(380, 105);
            Controls.AddRange(new Control[] { label, comboBox, ok, cancel });
        }

        public string TextHeader { get { return Text; } set { Text = value; } }
        public string TextLabel { get { return label.Text; } set { label.Text = value; } }
        public ComboBoxStyle Style { get { return comboBox.DropDownStyle; } set { comboBox.DropDownStyle = value; } }

        public string[] ComboBoxValues
        {
            get { return comboBox.Items.Cast<string>().ToArray(); }
            set { comboBox.Items.Clear(); comboBox.Items.AddRange(value); }
        }

        /// <summary>
        /// Selects the equal item, or (DropDown) takes the text as typed.
        /// </summary>
        public string ComboBoxValueAsString
        {
            get { return comboBox.Text; }
            set
            {
                // FindStringExact ignores case, so setting "abc" selects an item "ABC"; when
                // nothing matches, the text is assigned as given.
                int index = comboBox.FindStringExact(value);
                if (index >= 0) comboBox.SelectedIndex = index;
                else comboBox.Text = value;
            }
        }
    }
}
