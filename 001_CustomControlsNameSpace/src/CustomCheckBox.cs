/*
 * Check box that sets ClearType grid-fitted text rendering on the Graphics before the base class
 * paints it.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace CustomControlsNameSpace
{
    public class CustomCheckBox : CheckBox
    {
        public CustomCheckBox()
        {
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            base.OnPaint(e);            
        }
    }
}
