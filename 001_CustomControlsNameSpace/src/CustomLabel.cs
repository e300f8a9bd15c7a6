/*
 * Label that sets plain anti-aliased text rendering on the Graphics before the base class draws
 * its text.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace CustomControlsNameSpace
{
    public class CustomLabel : Label
    {
        public CustomLabel()
        {

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            base.OnPaint(e);
        }
    }
}
