using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace CustomControlsNameSpace
{
    /// <summary>
    /// Group box drawn as a light grey rounded outline.
    /// </summary>
    public class CustomGroupBox : GroupBox
    {
        public CustomGroupBox()
        {
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            base.OnPaint(e);

            // Repaints the parent background over the whole client area after base painting. This
            // hides the standard frame and caption text before the outline is drawn.
            System.Windows.Forms.GroupBoxRenderer.DrawParentBackground(e.Graphics, ClientRectangle, this);
            int RoundValue = 10;
            using (GraphicsPath GRectangle = GetRoundRectagle(ClientRectangle, RoundValue))
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                using (Pen RectangleDesigner = new Pen(Color.FromArgb(255, 217, 217, 217)))
                {
                    e.Graphics.DrawPath(RectangleDesigner, GRectangle); 
                }
            }
        }
        /// <summary>
        /// Arcs use radio as their bounding square, so corners curve over radio/2 pixels. The -1
        /// keeps the right and bottom edges inside the client area. CloseAllFigures joins the arcs
        /// with straight edges.
        /// </summary>
        private GraphicsPath GetRoundRectagle(Rectangle Rectangle, int radio)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddArc(Rectangle.X, Rectangle.Y, radio, radio, 180, 90);
            path.AddArc(Rectangle.X + Rectangle.Width - radio - 1, Rectangle.Y, radio, radio, 270, 90);
            path.AddArc(Rectangle.X + Rectangle.Width - radio - 1, Rectangle.Y + Rectangle.Height - radio - 1, radio, radio, 0, 90);
            path.AddArc(Rectangle.X, Rectangle.Y + Rectangle.Height - radio - 1, radio, radio, 90, 90);
            path.CloseAllFigures();
            return path;
        }
    }
}
