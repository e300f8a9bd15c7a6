/*
 * A white-backed text box that sets ClearType grid-fitted text rendering on its paint graphics
 * before the base class draws.
 */
using System.Drawing.Text;
using System.Drawing;
using System.Windows.Forms;

namespace CustomControlsNameSpace
{
    public class CustomTextBox : TextBox
    {
        public CustomTextBox()
        {
            this.BackColor = Color.White;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            base.OnPaint(e);
        }
    }
}
