/*
 * A numeric input made of a text box with two repeat buttons beside it. The value field may hold
 * whatever was typed, but ValueDouble always reads it clamped to the bounds. ShowValue stores the
 * clamped value and rewrites the text in fixed-point with ValueDecimals digits. The buttons, the
 * Up and Down keys and loss of focus all go through the ValueDouble setter, so each ends in a
 * clamp and a reformat.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace EvtaDor.GUIControls
{
    /// <summary>
    /// A number box with up/down buttons, kept in [ValueMin, ValueMax]; ValueDecimals only formats the
    /// text. Typed text is taken as it is typed and clamped when the box loses the focus.
    /// </summary>
    public class NumericUpDown : UserControl
    {
        readonly TextBox textBox = new TextBox();
        /// <summary>
        /// The default bounds are the int range, so with them the cast in ValueInt stays in range.
        /// </summary>
        double value, valueMin = int.MinValue, valueMax = int.MaxValue;
        int valueDecimals;
        /// <summary>
        /// Set while ShowValue writes the text, so the TextChanged handler does not parse it back.
        /// With ValueDecimals 1, value 1.26 shows "1.3", and parsing that text would change the
        /// value to 1.3.
        /// </summary>
        bool updating;

        public NumericUpDown()
        {
            var up = new RepeatButton() { Content = "▲", FontSize = 7, Padding = new Thickness(2, 0, 2, 0) };
            var down = new RepeatButton() { Content = "▼", FontSize = 7, Padding = new Thickness(2, 0, 2, 0) };
            up.Click += (s, e) => ValueDouble = ValueDouble + ValueIncrement;
            down.Click += (s, e) => ValueDouble = ValueDouble - ValueIncrement;
            // Text that cannot be parsed leaves the last parsed value in place.
            textBox.TextChanged += (s, e) => { double v; if (!updating && double.TryParse(textBox.Text, out v)) value = v; };
            // Reassigning the clamped value on focus loss corrects the text: with ValueMax 10,
            // typing 25 shows 10 once focus leaves the box.
            textBox.LostKeyboardFocus += (s, e) => ValueDouble = ValueDouble;
            textBox.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == Key.Up) ValueDouble = ValueDouble + ValueIncrement;
                else if (e.Key == Key.Down) ValueDouble = ValueDouble - ValueIncrement;
            };
            var buttons = new UniformGrid() { Rows = 2, Columns = 1 };
            buttons.Children.Add(up);
            buttons.Children.Add(down);
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            Grid.SetColumn(buttons, 1);
            grid.Children.Add(textBox);
            grid.Children.Add(buttons);
            Content = grid;
            // The content alignments set on this control apply to the text inside the box.
            Template = new ControlTemplate(typeof(NumericUpDown)) { VisualTree = new FrameworkElementFactory(typeof(ContentPresenter)) };
            textBox.SetBinding(HorizontalContentAlignmentProperty, new Binding("HorizontalContentAlignment") { Source = this });
            textBox.SetBinding(VerticalContentAlignmentProperty, new Binding("VerticalContentAlignment") { Source = this });
            ShowValue();
        }

        public double ValueMin { get { return valueMin; } set { valueMin = value; ShowValue(); } }
        public double ValueMax { get { return valueMax; } set { valueMax = value; ShowValue(); } }
        public double ValueIncrement { get; set; } = 1;
        public int ValueDecimals { get { return valueDecimals; } set { valueDecimals = value; ShowValue(); } }

        public double ValueDouble
        {
            get { return System.Math.Max(valueMin, System.Math.Min(valueMax, value)); }
            set { this.value = value; ShowValue(); }
        }

        public int ValueInt
        {
            // Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
            get { return (int)System.Math.Round(ValueDouble); }
            set { ValueDouble = value; }
        }

        void ShowValue()
        {
            value = ValueDouble;
            updating = true;
            textBox.Text = value.ToString("F" + valueDecimals);
            updating = false;
        }
    }
}
