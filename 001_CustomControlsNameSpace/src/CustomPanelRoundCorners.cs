using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Timers;

namespace CustomControlsNameSpace
{
    /// <summary>
    /// Panel that paints its background as a rounded rectangle in Color, with corner radius Radius.
    /// </summary>
    public class CustomPanelRoundCorners : Panel
    {
        public Color Color { get; set; } = Color.White;
        public float Radius { get; set; } = 4.5f;

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

            // The rounded shape, at the panel's own corners, is drawn only when the repaint area
            // starts at the top-left corner; any other partial repaint fills its clip area as a
            // plain rectangle.
            SolidBrush brush = new SolidBrush(Color);
            if (e.ClipRectangle.X == 0 && e.ClipRectangle.Y == 0)
            {
                // Width and height are reduced by one so the right and bottom edges stay inside
                // the panel; a 100 by 50 panel gives a shape spanning 0 to 99 and 0 to 49.
                FillRoundRect(e.Graphics, brush, ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width - 1, ClientRectangle.Height - 1, Radius);
            }
            else
            {
                e.Graphics.FillRectangle(brush, e.Graphics.ClipBounds);
            }
            brush.Dispose();
            base.OnPaint(e);
        }

        /// <summary>
        /// Segments are added clockwise from the top edge, and the path joins each one to the
        /// previous, so their order matters. Each corner arc fits a square of radius * 2; the
        /// default 4.5 gives 9 by 9.
        /// </summary>
        public void FillRoundRect(Graphics graphics, Brush brush, float x, float y, float width, float height, float radius)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddLine(x + radius, y, x + width - (radius * 2), y);
            graphicsPath.AddArc(x + width - (radius * 2), y, radius * 2, radius * 2, 270, 90);
            graphicsPath.AddLine(x + width, y + radius, x + width, y + height - (radius * 2));
            graphicsPath.AddArc(x + width - (radius * 2), y + height - (radius * 2), radius * 2, radius * 2, 0, 90);
            graphicsPath.AddLine(x + width - (radius * 2), y + height, x + radius, y + height);
            graphicsPath.AddArc(x, y + height - (radius * 2), radius * 2, radius * 2, 90, 90);
            graphicsPath.AddLine(x, y + height - (radius * 2), x, y + radius);
            graphicsPath.AddArc(x, y, radius * 2, radius * 2, 180, 90);
            graphicsPath.CloseFigure();
            graphics.FillPath(brush, graphicsPath);
            graphicsPath.Dispose();
        }
    }
}
