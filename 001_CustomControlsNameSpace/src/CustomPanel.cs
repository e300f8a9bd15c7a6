/*
 * Panel that draws a one-colour rectangular border on the sides chosen by four flags. OnPaint
 * turns each disabled side into an offset that moves that edge one pixel outside the panel, where
 * it is clipped away. It then strokes the rectangle through DrawRect before the base paint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CustomControlsNameSpace
{
    public class CustomPanel : Panel
    {
        public Color Color { get; set; } = Color.FromArgb(255, 217, 217, 217);
        public bool TopBorder { get; set; } = true;
        public bool BottomBorder { get; set; } = true;
        public bool LeftBorder { get; set; } = true;
        public bool RightBorder { get; set; } = true;

        public CustomPanel()
        {

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            // On a 100x50 panel with all sides on, the rectangle is 0,0,99,49 and sits on the last
            // pixel row and column. With LeftBorder off, x is -1 and width 100, so the left edge
            // falls at -1 while the right stays at 99. With both off, -1 and 101 put the edges at
            // -1 and 100.
            Int32 x = LeftBorder ? 0 : -1;
            Int32 y = TopBorder ? 0 : -1;
            Int32 width = (LeftBorder && RightBorder) ? this.Width - 1 : (!LeftBorder && !RightBorder) ? this.Width + 1 : this.Width;
            Int32 height = (TopBorder && BottomBorder) ? this.Height - 1 : (!TopBorder && !BottomBorder) ? this.Height + 1 : this.Height;

            using (Pen p = new Pen(Color))
            {
                DrawRect(e.Graphics, p, x, y, width, height);
            }


            base.OnPaint(e);
        }

        /// <summary>
        /// Traces the four edges as one closed path so the corners join; the caller's pen sets
        /// colour and width.
        /// </summary>
        public void DrawRect(Graphics graphics, Pen pen, float x, float y, float width, float height)
        {
            GraphicsPath pth = new GraphicsPath();
            pth.AddLine(x, y, x + width, y);
            pth.AddLine(x + width, y, x + width, y + height);
            pth.AddLine(x + width, y + height, x, y + height);
            pth.AddLine(x, y + height, x, y);
            pth.CloseFigure();
            graphics.DrawPath(pen, pth);
            pth.Dispose();
        }
    }
}
