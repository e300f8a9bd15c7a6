/*
 * Group box that draws a light grey rounded outline around its client area. OnPaint lets the base
 * class draw, then paints the parent's background over the client rectangle. It then strokes,
 * anti-aliased, the path built by GetRoundRectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace CustomControlsNameSpace
{
    public class CustomGroupBox : GroupBox
    {
        public CustomGroupBox()
        {
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            base.OnPaint(e);

            System.Windows.Forms.GroupBoxRenderer.DrawParentBackground(e.Graphics, ClientRectangle, this);
            // With 10, each corner curves over 5 px.
            int RoundValue = 10;
            using (GraphicsPath GRectangle = GetRoundRectangle(ClientRectangle, RoundValue))
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                using (Pen pen = new Pen(Color.FromArgb(255, 217, 217, 217)))
                {
                    e.Graphics.DrawPath(pen, GRectangle); 
                }
            }
        }
        /// <summary>
        /// Arcs use radius as their bounding square, so corners curve over radius/2 pixels. The -1
        /// keeps the right and bottom edges inside the client area. CloseAllFigures joins the arcs
        /// with straight edges.
        /// </summary>
        private GraphicsPath GetRoundRectangle(Rectangle Rectangle, int radius)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddArc(Rectangle.X, Rectangle.Y, radius, radius, 180, 90);
            // For a 200 px wide box the right arcs start at x = 200 - 10 - 1 = 189 and reach 199,
            // the last visible column.
            path.AddArc(Rectangle.X + Rectangle.Width - radius - 1, Rectangle.Y, radius, radius, 270, 90);
            path.AddArc(Rectangle.X + Rectangle.Width - radius - 1, Rectangle.Y + Rectangle.Height - radius - 1, radius, radius, 0, 90);
            path.AddArc(Rectangle.X, Rectangle.Y + Rectangle.Height - radius - 1, radius, radius, 90, 90);
            path.CloseAllFigures();
            return path;
        }
    }
}
