/*
 * Builds a demo window with a default BitmapButton, a toggle BitmapButton skinned from a
 * three-frame bitmap strip, a SenseLabel and a check box, then runs the form's message loop on the
 * STA thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorroZo
{
    /// <summary>
    /// The library's example: one form holding both controls.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            BitmapButton plain = new BitmapButton();
            plain.Location = new Point(10, 10);

            // A strip of three frames, each one button wide: normal, pressed, disabled.
            Bitmap strip = new Bitmap(240, 20);
            // Each frame is 240 / 3 = 80 pixels wide, so the fills cover x 80–159 and 160–239
            // while the cleared green stays at x 0–79.
            Graphics graph = Graphics.FromImage(strip);
            graph.Clear(Color.Green);
            graph.FillRectangle(Brushes.Red, 80, 0, 80, 20);
            graph.FillRectangle(Brushes.Blue, 160, 0, 80, 20);

            BitmapButton toggle = new BitmapButton();
            toggle.FixedClick = true;
            toggle.Image = strip;
            toggle.Location = new Point(10, 40);

            SenseLabel label = new SenseLabel();
            label.Text = "Click me";
            label.Size = new Size(120, 20);
            label.Location = new Point(10, 70);

            CheckBox enabled = new CheckBox();
            enabled.Text = "Enabled";
            enabled.Checked = true;
            enabled.Location = new Point(10, 100);
            // Checked is read when the event fires, so both buttons follow every change; the label
            // is left out and stays clickable.
            enabled.CheckedChanged += delegate
            {
                plain.Enabled = enabled.Checked;
                toggle.Enabled = enabled.Checked;
            };

            Form form = new Form();
            form.Text = "LorroZo";
            form.Controls.AddRange(new Control[] { plain, toggle, label, enabled });
            Application.Run(form);
        }
    }
}
