/*
 * Panel that strokes a rounded border in Color around its client area before the base paint.
 * DrawRoundRect builds one closed path of four straight edges and four quarter arcs, each arc
 * inside a square of side radius * 2, and strokes it. Color and Radius are plain properties that
 * trigger no repaint and default to grey and 5.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CustomControlsNameSpace
{
    public class CustomPanelRoundBorders : Panel
    {
        public Color Color { get; set; }
        public float Radius { get; set; }

        public CustomPanelRoundBorders()
        {
            this.Color = Color.Gray;
            this.Radius = 5.0f;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            // The border follows the panel's edges whatever part of it is repainted.
            using (Pen pen = new Pen(this.Color))
            {
                // The - 1 keeps the right and bottom strokes inside; a 200x100 panel gives a path
                // from 0,0 to 199,99.
                DrawRoundRect(e.Graphics, pen, ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width - 1, ClientRectangle.Height - 1, this.Radius);
            }

            base.OnPaint(e);
        }

        public void DrawRoundRect(Graphics graphics, Pen pen, float x, float y, float width, float height, float radius)
        {
            GraphicsPath path = new GraphicsPath();
            // GraphicsPath joins each new segment to the end of the previous one with a straight
            // line, so the outline stays connected.
            path.AddLine(x + radius, y, x + width - (radius * 2), y);
            path.AddArc(x + width - (radius * 2), y, radius * 2, radius * 2, 270, 90);
            path.AddLine(x + width, y + radius, x + width, y + height - (radius * 2));
            path.AddArc(x + width - (radius * 2), y + height - (radius * 2), radius * 2, radius * 2, 0, 90);
            path.AddLine(x + width - (radius * 2), y + height, x + radius, y + height);
            path.AddArc(x, y + height - (radius * 2), radius * 2, radius * 2, 90, 90);
            path.AddLine(x, y + height - (radius * 2), x, y + radius);
            // The top-left arc ends where the first line starts, and CloseFigure joins the path
            // there; with radius 5 each arc sits in a 10 px square.
            path.AddArc(x, y, radius * 2, radius * 2, 180, 90);
            path.CloseFigure();

            graphics.DrawPath(pen, path);
            path.Dispose();
        }
    }
}
