/*
 * Drives BitmapButton and SenseLabel through nested subclasses that expose their protected mouse
 * and click handlers, then checks the drawn result by copying one screen pixel. Every fact wraps
 * its control in Show, which keeps a visible form alive for the duration of the checks. The image
 * facts share the 240x20 strip from Strip, whose 80-pixel frames are green, red and blue. Sampling
 * x 40 therefore shows which frame the button is drawing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace LorroZo
{
    /// <summary>
    /// One test for each thing the controls do: each control sits on a shown form, and its looks
    /// are read from the screen, or from DrawToBitmap where the paint args' graphics must be drawn on.
    /// </summary>
    public class ControlTests
    {
        /// <summary>
        /// PerformClick sends a left press and then a release at (5,5), which the toggle fact
        /// counts as one click.
        /// </summary>
        class TestButton : BitmapButton
        {
            public void Press() { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)); }
            public void Release() { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)); }
            public void PerformClick() { Press(); Release(); }
        }

        class TestLabel : SenseLabel
        {
            public void PerformClick() { OnClick(EventArgs.Empty); }
        }

        /// <summary>
        /// DoEvents lets the show and paint messages run before any pixel is read. Disposing the
        /// returned form also disposes the control placed on it.
        /// </summary>
        static Form Show(Control control)
        {
            Form form = new Form();
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Refresh repaints synchronously and DoEvents drains pending messages, so the copied pixel
        /// reflects the latest state. The result depends on the form being on screen and uncovered,
        /// since CopyFromScreen reads whatever is displayed there.
        /// </summary>
        static Color At(Control control, int x, int y)
        {
            control.Refresh();
            Application.DoEvents();
            Bitmap pixel = new Bitmap(1, 1);
            using (Graphics graph = Graphics.FromImage(pixel))
            {
                graph.CopyFromScreen(control.PointToScreen(new Point(x, y)), Point.Empty, new Size(1, 1));
            }
            return pixel.GetPixel(0, 0);
        }

        /// <summary>
        /// Comparing ToArgb avoids Color.Equals, which treats a named color such as Color.Red as
        /// different from the same value read back from a bitmap.
        /// </summary>
        static void AssertColor(Color expected, Color actual)
        {
            Assert.Equal(expected.ToArgb(), actual.ToArgb());
        }

        static Bitmap Strip()
        {
            Bitmap strip = new Bitmap(240, 20);
            using (Graphics graph = Graphics.FromImage(strip))
            {
                graph.Clear(Color.Green);
                graph.FillRectangle(Brushes.Red, 80, 0, 80, 20);
                graph.FillRectangle(Brushes.Blue, 160, 0, 80, 20);
            }
            return strip;
        }

        /// <summary>
        /// Without an Image the fact expects black corners at (0,0) and (59,29) and a light gray
        /// inside, turning white while pressed and gray when disabled. Resizing after Show checks
        /// that painting follows the new size.
        /// </summary>
        [Fact]
        public void PlainLookFillsInsideBlackBorderAndFollowsSize()
        {
            TestButton button = new TestButton();
            using (Show(button))
            {
                button.Size = new Size(60, 30);
                AssertColor(Color.Black, At(button, 0, 0));
                AssertColor(Color.Black, At(button, 59, 29));
                AssertColor(Color.LightGray, At(button, 30, 15));
                // The same fill must appear through DrawToBitmap, which paints into a bitmap's
                // graphics rather than onto the screen.
                Bitmap drawn = new Bitmap(60, 30);
                button.DrawToBitmap(drawn, new Rectangle(0, 0, 60, 30));
                AssertColor(Color.LightGray, drawn.GetPixel(30, 15));
                button.Press();
                AssertColor(Color.White, At(button, 30, 15));
                button.Release();
                button.Enabled = false;
                AssertColor(Color.Gray, At(button, 30, 15));
            }
        }

        [Fact]
        public void ImageStripDrawsTheFrameOfEachState()
        {
            TestButton button = new TestButton();
            button.Image = Strip();
            using (Show(button))
            {
                // The fact expects the blue disabled frame even though the button was pressed and
                // never released.
                AssertColor(Color.Green, At(button, 40, 10));
                button.Press();
                AssertColor(Color.Red, At(button, 40, 10));
                button.Enabled = false;
                AssertColor(Color.Blue, At(button, 40, 10));
            }
        }

        [Fact]
        public void PressDrawsPressedAndReleaseDrawsNormal()
        {
            TestButton button = new TestButton();
            button.Image = Strip();
            using (Show(button))
            {
                button.Press();
                Assert.True(button.Down);
                AssertColor(Color.Red, At(button, 40, 10));
                button.Release();
                Assert.False(button.Down);
                AssertColor(Color.Green, At(button, 40, 10));
                // Setting Down directly must change the drawn frame the same way mouse input does.
                button.Down = true;
                AssertColor(Color.Red, At(button, 40, 10));
                button.Down = false;
                AssertColor(Color.Green, At(button, 40, 10));
            }
        }

        [Fact]
        public void ToggleLatchesOnOneClickAndReleasesOnTheNext()
        {
            TestButton button = new TestButton();
            button.Image = Strip();
            button.FixedClick = true;
            using (Show(button))
            {
                button.PerformClick();
                Assert.True(button.Down);
                AssertColor(Color.Red, At(button, 40, 10));
                button.PerformClick();
                Assert.False(button.Down);
                AssertColor(Color.Green, At(button, 40, 10));
                // Setting Down takes the press path, so true then false latches it down.
                button.Down = true;
                button.Down = false;
                Assert.True(button.Down);
            }
        }

        [Fact]
        public void DisabledIgnoresPressesAndEnablingReleasesALatchedToggle()
        {
            TestButton button = new TestButton();
            button.Image = Strip();
            button.FixedClick = true;
            using (Show(button))
            {
                button.PerformClick();
                // Disabling is expected to clear a latched Down, and a press while disabled must
                // leave Down false; re-enabling then shows the normal frame.
                button.Enabled = false;
                Assert.False(button.Down);
                button.Press();
                Assert.False(button.Down);
                AssertColor(Color.Blue, At(button, 40, 10));
                button.Enabled = true;
                Assert.False(button.Down);
                AssertColor(Color.Green, At(button, 40, 10));
            }
        }

        [Fact]
        public void ReleaseReachesPlaySound()
        {
            TestButton button = new TestButton();
            using (Show(button))
            {
                button.Press();
                // Record.Exception returns null when the lambda does not throw, so this only
                // checks that the release path completes.
                Assert.Null(Record.Exception(() => button.Release()));
            }
        }

        [Fact]
        public void LabelDrawsTextAndEachClickTogglesTheUnderline()
        {
            TestLabel label = new TestLabel();
            // With 20-point bold text, (6,12) is expected on the first M's stroke. The point
            // (60,38), two pixels above the bottom edge, should show BackColor until a click sets
            // Selected and an underline covers it.
            label.Text = "MMMM";
            label.Font = new Font(FontFamily.GenericSansSerif, 20, FontStyle.Bold);
            label.ForeColor = Color.Red;
            label.Size = new Size(120, 40);
            using (Show(label))
            {
                AssertColor(Color.Red, At(label, 6, 12));
                AssertColor(label.BackColor, At(label, 60, 38));
                label.PerformClick();
                Assert.True(label.Selected);
                AssertColor(Color.Red, At(label, 60, 38));
                Bitmap drawn = new Bitmap(120, 40);
                label.DrawToBitmap(drawn, new Rectangle(0, 0, 120, 40));
                AssertColor(Color.Red, drawn.GetPixel(60, 38));
                label.PerformClick();
                Assert.False(label.Selected);
                AssertColor(label.BackColor, At(label, 60, 38));
            }
        }
    }
}
