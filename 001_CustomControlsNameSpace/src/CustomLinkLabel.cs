/*
 * Link label that sets ClearType grid-fitted text rendering before the base class paints its text
 * and links.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace CustomControlsNameSpace
{
    public class CustomLinkLabel : LinkLabel
    {
        public CustomLinkLabel()
        {

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            base.OnPaint(e);
        }
    }
}
