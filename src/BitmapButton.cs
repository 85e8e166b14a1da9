/*
 * Draws a push button that is either a plain filled, outlined rectangle or a slice of a strip
 * image, chosen by one of three states. Mouse events and the Down property both go through
 * DoMouseDown and DoMouseUp. These move between Normal and Pressed, and the button either springs
 * back or, with FixedClick, toggles. Disabled is set in OnEnabledChanged and blocks both paths.
 * Every state change invalidates, and OnPaint reads ButtonState to choose a brush or an image
 * slice. The brushes and pen are created on the first paint and released in Dispose, and each
 * mouse release plays a click sound from the assembly's directory.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;

namespace LorroZo
{
    public class BitmapButton : System.Windows.Forms.Control
    {
        protected enum EButtonState
        {
            Disabled = 0,
            Normal = 1,
            Pressed = 2
        }
        SolidBrush f_brush_disabled;
        SolidBrush f_brush_normal;
        SolidBrush f_brush_pressed;
        Pen f_pen;
        Rectangle f_rect;
        Image f_bmp;
        bool f_FixedClick;
        bool f_Down;
        /// <summary>
        /// This is the state just before the last press; in FixedClick mode DoMouseUp reads it to
        /// decide whether the release latches the button or lets it go.
        /// </summary>
        EButtonState prevButtonState;
        protected EButtonState ButtonState;

        /// <summary>
        /// This int hides the inherited object Tag, so code that reaches this control as a plain
        /// Control still gets the base property.
        /// </summary>
        public int Tag;

        [DllImport("coredll.Dll")]
        private static extern int PlaySound(string soundName, IntPtr module, int flags);
        /// <summary>
        /// This is the directory of the executing assembly, taken from its CodeBase; OnMouseUp
        /// appends the cache sound path to it.
        /// </summary>
        static string Path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);

        public BitmapButton()
        {
            // This is the default size; because image frames are cut by Width and Height, a strip
            // for this size is 240 by 20.
            this.Size = new Size(80, 20);
            ButtonState = EButtonState.Normal;
            f_Down = false;
        }

        public bool FixedClick
        {
            get { return f_FixedClick; }
            set { f_FixedClick = value; }
        }

        public Image Image
        {
            get { return f_bmp; }
            set
            {
                if (f_bmp != value)
                {
                    f_bmp = value;
                    // The control is laid out again and repainted with the new image; assigning
                    // the same image does nothing.
                    OnResize(null);
                }
            }
        }

        public bool Down
        {
            get { return f_Down; }
            set
            {
                // Only a real change runs the press or release logic, so this takes the same paths
                // as the mouse, including the Disabled check and FixedClick toggling.
                if (f_Down != value)
                {
                    if (value == true)
                    {
                        DoMouseDown();
                    }
                    else
                    {
                        DoMouseUp();
                    }
                }
            }
        }

        protected void DoMouseDown()
        {
            if (ButtonState != EButtonState.Disabled)
            {
                // The state before this press is remembered so that a FixedClick release can tell
                // a first press from a second.
                prevButtonState = ButtonState;
                ButtonState = EButtonState.Pressed;
                this.f_Down = true;
                this.Invalidate();
            }
        }

        protected void DoMouseUp()
        {
            if (ButtonState != EButtonState.Disabled)
            {
                if (f_FixedClick == false)
                {
                    ButtonState = EButtonState.Normal;
                }
                else
                {
                    // This toggles: starting Normal, the press saves Normal and the release keeps
                    // Pressed, while the next press saves Pressed and its release returns to
                    // Normal. Storing the result keeps prevButtonState in step for the next cycle.
                    ButtonState = (prevButtonState == EButtonState.Normal) ?
                        EButtonState.Pressed : EButtonState.Normal;
                    prevButtonState = ButtonState;
                }

                // Down mirrors the final state, so a latched FixedClick button reports true after
                // release.
                if (ButtonState == EButtonState.Normal)
                {
                    this.f_Down = false;
                }
                else
                {
                    this.f_Down = true;
                }

                this.Invalidate();
            }
        }

        /// <summary>
        /// Lays out the plain look's rectangle so its whole border shows; e is not read, since
        /// the Image setter passes null.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // An 80 by 20 control gets a 79 by 19 rectangle, so the last outline column is drawn
            // at x = 79, inside the control.
            f_rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            this.Invalidate();
            base.OnResize(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            DoMouseDown();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            DoMouseUp();
            base.OnMouseUp(e);

            // The click sound is played from the cache folder beside the assembly, after the state
            // change and the base handler.
            PlaySound(Path + "\\cache\\click.wav", IntPtr.Zero, 1);
        }

        /// <summary>
        /// This is left empty so the background is not painted separately; OnPaint clears with
        /// BackColor itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graph = e.Graphics;
            // The brushes and pen exist only after this runs, so it must come before any use of
            // them.
            CreateGraphObjects();

            graph.Clear(this.BackColor);
            // A hidden control gets only the clear.
            if (this.Visible)
            {
                if (f_bmp == null)
                {
                    SolidBrush brsh;
                    if (ButtonState == EButtonState.Disabled)
                    {
                        brsh = f_brush_disabled;
                    }
                    else if (ButtonState == EButtonState.Normal)
                    {
                        brsh = f_brush_normal;
                    }
                    else if (ButtonState == EButtonState.Pressed)
                    {
                        brsh = f_brush_pressed;
                    }
                    else
                    {
                        brsh = f_brush_normal;
                    }
                    graph.FillRectangle(brsh, f_rect);
                    graph.DrawRectangle(f_pen, f_rect);
                }
                else
                {
                    Rectangle imgRect;
                    // The image is a horizontal strip of control-sized frames: normal at x 0,
                    // pressed at x Width and disabled at x 2*Width. For an 80-wide button the
                    // disabled frame is read from 160 to 240.
                    if (ButtonState == EButtonState.Disabled)
                    {
                        imgRect =
                            new Rectangle(this.Width * 2, 0, this.Width, this.Height);
                    }
                    else if (ButtonState == EButtonState.Pressed)
                    {
                        imgRect =
                            new Rectangle(this.Width, 0, this.Width, this.Height);
                    }
                    else
                    {
                        imgRect =
                            new Rectangle(0, 0, this.Size.Width, this.Size.Height);
                    }

                    // The chosen slice is drawn at the control's top-left in pixel units.
                    graph.DrawImage(f_bmp, 0, 0, imgRect, GraphicsUnit.Pixel);
                }
            }
        }

        protected void CreateGraphObjects()
        {
            // f_pen stands for all four objects: they are created together on the first paint, and
            // Dispose uses the same check to tell whether there is anything to release.
            if (f_pen == null)
            {
                f_brush_normal = new SolidBrush(Color.LightGray);
                f_brush_disabled = new SolidBrush(Color.Gray);
                f_brush_pressed = new SolidBrush(Color.White);
                f_pen = new Pen(Color.Black);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && f_pen != null)
            {
                f_brush_normal.Dispose();
                f_brush_disabled.Dispose();
                f_brush_pressed.Dispose();
                f_pen.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Enabling sets Normal and disabling sets Disabled, and both clear Down, so a latched
            // FixedClick button ends up released after being disabled and enabled again.
            EButtonState newstate = (Enabled == true) ? EButtonState.Normal : EButtonState.Disabled;

            if (ButtonState != newstate)
            {
                ButtonState = newstate;
                this.f_Down = false;
                this.Invalidate();
            }
        }
    }
}
