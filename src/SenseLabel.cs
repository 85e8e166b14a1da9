/*
 * Draws its text inside its bounds and, while selected, a line across it two pixels above the
 * bottom edge; each click flips the selection and repaints.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorroZo
{
    public class SenseLabel : System.Windows.Forms.Control
    {
        bool _Selected;

        /// <summary>
        /// This int hides the inherited object Tag.
        /// </summary>
        public int Tag;

        public SenseLabel()
        {
        }

        public bool Selected
        {
            get { return _Selected; }
            set
            {
                // The control repaints on every set, even when the value is unchanged.
                _Selected = value;
                this.Invalidate();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // The value is flipped before base.OnClick, so Click handlers already see the new
            // value.
            this.Selected = !this.Selected;
            
            base.OnClick(e);
        }
       
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graph = e.Graphics;

            graph.Clear(this.BackColor);

            using (SolidBrush brush = new SolidBrush(this.ForeColor))
            {
                graph.DrawString(this.Text, this.Font, brush, new Rectangle(0, 0, this.Size.Width, this.Size.Height));
            }

            if (_Selected)
            {
                using (Pen pen = new Pen(this.ForeColor))
                {
                    // For a label 20 pixels high, the line runs at y = 18 across the full width.
                    graph.DrawLine(pen, 0, this.Size.Height - 2, this.Size.Width, this.Size.Height - 2);
                }
            }
        }
    }
}
