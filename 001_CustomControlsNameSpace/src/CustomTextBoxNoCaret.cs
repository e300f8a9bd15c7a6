/*
 * A white-backed text box that hides the caret each time it gains focus by passing its window
 * handle to the Win32 HideCaret function, and paints text with ClearType grid fitting before base
 * drawing.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CustomControlsNameSpace
{
    public class CustomTextBoxNoCaret : TextBox
    {
        [DllImport("user32.dll")]
        static extern bool HideCaret(IntPtr hWnd);

        public CustomTextBoxNoCaret()
        {
            this.BackColor = Color.White;
            GotFocus += new EventHandler(this.TextBoxGotFocus);
        }

        private void TextBoxGotFocus(object sender, EventArgs args)
        {
            HideCaret(this.Handle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            base.OnPaint(e);
        }
    }
}
