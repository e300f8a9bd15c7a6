using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CustomControlsNameSpace
{
    /// <summary>
    /// Button clipped to a rounded rectangle, with antialiased text and no focus rectangle.
    /// </summary>
    public class CustomButton : Button
    {
        public CustomButton()
        {
            
        }

        /// <summary>
        /// The arcs use radius as the size of their bounding square, so corners curve over radius/2
        /// pixels; 6 gives 3-pixel corners. The right and bottom lines use Width and Height without
        /// X and Y, so Rect is expected at (0,0).
        /// </summary>
        private GraphicsPath GetRoundPath(RectangleF Rect, int radius)
        {
            float r2 = radius / 2f;
            float x = 0f;

            GraphicsPath GraphPath = new GraphicsPath();
            GraphPath.AddArc(Rect.X + x, Rect.Y + x, radius, radius, 180, 90);
            GraphPath.AddLine(Rect.X + r2 + x, Rect.Y + x, Rect.Width - r2 - x, Rect.Y + x);
            GraphPath.AddArc(Rect.X + Rect.Width - radius - x, Rect.Y + x, radius, radius, 270, 90);
            GraphPath.AddLine(Rect.Width - x, Rect.Y + r2, Rect.Width - x, Rect.Height - r2 - x);
            GraphPath.AddArc(Rect.X + Rect.Width - radius - x, Rect.Y + Rect.Height - radius - x, radius, radius, 0, 90);
            GraphPath.AddLine(Rect.Width - r2 - x, Rect.Height - x, Rect.X + r2 - x, Rect.Height - x);
            GraphPath.AddArc(Rect.X + x, Rect.Y + Rect.Height - radius - x, radius, radius, 90, 90);
            GraphPath.AddLine(Rect.X + x, Rect.Height - r2 - x, Rect.X + x, Rect.Y + r2 + x);
            GraphPath.CloseFigure();
            return GraphPath;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int radius = 6;
            float borderSize = 0;

            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            // Base paints first, so the region and border apply on top of the standard drawing.
            base.OnPaint(e);

            RectangleF Rect = new RectangleF(0, 0, this.Width, this.Height);
            GraphicsPath GraphPath = GetRoundPath(Rect, radius);
            // Reassigned on every paint so the clip follows size changes; the old region is freed.
            Region oldRegion = this.Region;
            this.Region = new Region(GraphPath);
            oldRegion?.Dispose();

            // GDI+ draws a zero-width pen one pixel wide.
            using (Pen pen = new Pen(Color.FromArgb(24, 99, 211), borderSize))
            {
                pen.Alignment = PenAlignment.Inset;
                e.Graphics.DrawPath(pen, GraphPath);
            }
            GraphPath.Dispose();
        }

        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }
    }
}
