/*
 * Control that fills a rounded rectangle in FillColor as its visible background. The constructor
 * allows a transparent back colour, and CreateParams adds an extended window style bit. OnPaint
 * fills the shape through RoundedRectangle.FillRoundedRectangle, then sets BackColor to
 * transparent before the base paint. The Radius and FillColor setters do not call Invalidate, so a
 * new value shows only on the next repaint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace CustomControlsNameSpace
{
    public class CustomLabelRounded : Control
    {
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [Category("Appearance")]
        [Description("Radius of the borders, in px")]
        public int Radius { get { return _radius; } set { _radius = value; } }
        private int _radius = 8;

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [Category("Appearance")]
        [Description("The real background color of the control")]
        public Color FillColor { get { return _fillColor; } set { _fillColor = value; } }
        //This is needed because the original BackColor property is faking the transparency
        private Color _fillColor = Color.Black;

        /// <summary>
        /// constructor of the borders
        /// </summary>
        public CustomLabelRounded()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle = cp.ExStyle | 0x20;
                return cp;
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // The - 1 keeps the right and bottom edges inside the control; a 100x30 control gets a
            // 99x29 rectangle.
            Rectangle rectangle = new Rectangle(0, 0, Width - 1, Height - 1);
            g.SmoothingMode = SmoothingMode.HighQuality;
            using (SolidBrush brush = new SolidBrush(_fillColor))
            {
                RoundedRectangle.FillRoundedRectangle(g, brush, rectangle, _radius);
            }
            BackColor = Color.Transparent;
            base.OnPaint(e);
        }
    }
}
