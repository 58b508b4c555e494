/*
 * Tests two dialogs from EvtaDor. SimpleWinFormDraw shows a window titled "Data" that is fed trace
 * values from another thread; the test checks it by counting pixels of each trace colour in an
 * off-screen rendering. DlgSimpleComboBox is driven through its Shown event to accept typed text
 * or to cancel.
 */
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EvtaDor.Dialogs;
using EvtaDor.DialogsForm;
using Xunit;

namespace ProjectTests.EvtaDorTests
{
    public class WinFormsTests
    {
        /// <summary>
        /// LastOrDefault picks the newest visible "Data" form, so after a reopen it finds the new
        /// window rather than the closed one.
        /// </summary>
        static Form DataForm() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Text == "Data" && f.Visible);

        /// <summary>
        /// Renders the whole form off-screen and counts exact ARGB matches with GetPixel, so
        /// anti-aliased shades of the colour are not counted.
        /// </summary>
        static int PixelsOf(Form form, Color color)
        {
            using (var bmp = new Bitmap(form.Width, form.Height))
            {
                form.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                int n = 0;
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                        if (bmp.GetPixel(x, y).ToArgb() == color.ToArgb()) n++;
                return n;
            }
        }

        [Fact]
        public void SimpleWinFormDrawShowsTracesFedFromAnotherThreadAndReopens()
        {
            var draw = new SimpleWinFormDraw();
            // Init(2) creates two traces; the assertions show the first is drawn red and the
            // second green.
            draw.Init(2);
            Form form = DataForm();
            Assert.NotNull(form);
            var feeder = new Thread(() => { for (int i = 0; i < 50; i++) draw.Draw(new double[] { i, -i }); });
            feeder.Start();
            feeder.Join();
            // DoEvents runs after the feeder thread has finished, so any work posted to the UI
            // thread is handled before the pixels are counted.
            Application.DoEvents();
            // Each trace got 50 values, so more than 50 pixels of its colour means it was really
            // drawn.
            Assert.True(PixelsOf(form, Color.Red) > 50);
            Assert.True(PixelsOf(form, Color.Green) > 50);

            form.Close();
            Application.DoEvents();
            // Drawing after the window is closed must not throw.
            draw.Draw(new double[] { 1, 2 });
            draw.Init(3);
            Form again = DataForm();
            Assert.NotSame(form, again);
            // The reopened window starts with no drawn traces, so it has no red pixels.
            Assert.Equal(0, PixelsOf(again, Color.Red));
            again.Close();
        }

        [Fact]
        public void DlgSimpleComboBoxSelectsTakesTypedTextAndCancels()
        {
            var dlg = new DlgSimpleComboBox { TextHeader = "Profil", TextLabel = "Existujici profily", Style = ComboBoxStyle.DropDown };
            dlg.ComboBoxValues = new[] { "Default", "Lab", "Home" };
            dlg.ComboBoxValueAsString = "Lab";
            Assert.Equal("Lab", dlg.ComboBoxValueAsString);
            // Shown fires once the modal loop is running. Typing "New", which is not in the list,
            // and pressing AcceptButton closes the dialog with OK, and the typed text is returned.
            dlg.Shown += (s, e) => { dlg.Controls.OfType<ComboBox>().Single().Text = "New"; ((Button)dlg.AcceptButton).PerformClick(); };
            Assert.Equal(DialogResult.OK, dlg.ShowDialog());
            Assert.Equal("New", dlg.ComboBoxValueAsString);

            var list = new DlgSimpleComboBox { Style = ComboBoxStyle.DropDownList, ComboBoxValues = new[] { "A", "B" }, ComboBoxValueAsString = "B" };
            // With DropDownList, setting the value selects the matching item, here index 1.
            Assert.Equal(1, list.Controls.OfType<ComboBox>().Single().SelectedIndex);
            list.Shown += (s, e) => ((Button)list.CancelButton).PerformClick();
            Assert.Equal(DialogResult.Cancel, list.ShowDialog());
        }
    }
}
