/*
 * Button that clips itself to a rounded rectangle on every paint. OnPaint sets the text rendering
 * hint and lets the base class draw. It then builds a path with GetRoundPath, makes it the
 * control's Region so the corners outside it are neither drawn nor hit, and strokes it with a pen
 * of width borderSize. ShowFocusCues returns false so no focus rectangle is drawn.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CustomControlsNameSpace
{
    public class CustomButton : Button
    {
        public CustomButton()
        {
            
        }

        /// <summary>
        /// radius is the side of each corner arc's bounding square, so corners curve over radius/2
        /// pixels; with 6 the straight edges start 3 px from each corner. The far edges use
        /// Rect.Width and Rect.Height, which equal the right and bottom only because Rect starts at
        /// 0,0.
        /// </summary>
        private GraphicsPath GetRoundPath(RectangleF Rect, int radius)
        {
            float r2 = radius / 2f;

            GraphicsPath GraphPath = new GraphicsPath();
            GraphPath.AddArc(Rect.X, Rect.Y, radius, radius, 180, 90);
            GraphPath.AddLine(Rect.X + r2, Rect.Y, Rect.Width - r2, Rect.Y);
            GraphPath.AddArc(Rect.X + Rect.Width - radius, Rect.Y, radius, radius, 270, 90);
            GraphPath.AddLine(Rect.Width, Rect.Y + r2, Rect.Width, Rect.Height - r2);
            GraphPath.AddArc(Rect.X + Rect.Width - radius, Rect.Y + Rect.Height - radius, radius, radius, 0, 90);
            GraphPath.AddLine(Rect.Width - r2, Rect.Height, Rect.X + r2, Rect.Height);
            GraphPath.AddArc(Rect.X, Rect.Y + Rect.Height - radius, radius, radius, 90, 90);
            GraphPath.AddLine(Rect.X, Rect.Height - r2, Rect.X, Rect.Y + r2);
            GraphPath.CloseFigure();
            return GraphPath;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int radius = 6;
            float borderSize = 0;

            // Set before base.OnPaint so the caption is drawn with it.
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            base.OnPaint(e);

            RectangleF Rect = new RectangleF(0, 0, this.Width, this.Height);
            GraphicsPath GraphPath = GetRoundPath(Rect, radius);
            // Reassigned on every paint so the clip follows size changes; the old region is freed.
            Region oldRegion = this.Region;
            this.Region = new Region(GraphPath);
            oldRegion?.Dispose();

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
