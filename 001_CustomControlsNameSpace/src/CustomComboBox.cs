/*
 * Combo box whose OnPaint sets ClearType grid-fitted text rendering on the Graphics before the
 * base class paints; it adds nothing else.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace CustomControlsNameSpace
{
    [ToolboxBitmap(typeof(ComboBox))]
    public class CustomComboBox : ComboBox
    {
        public CustomComboBox()
        {
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            base.OnPaint(e);

        }
    }
}
