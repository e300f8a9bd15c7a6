/*
 * Exercises two controls whose behaviour goes through native user32 calls: focusing the caret-less
 * text box, and pressing the mouse on the title bar. Each test checks only that the call path runs
 * and leaves the host usable.
 */
using System.Drawing;
using System.Windows.Forms;
using CustomControlsNameSpace;
using Xunit;

namespace Tests.Controls
{
    /// <summary>
    /// The calls into user32 that the controls make: under Mono they reach its stand-in.
    /// </summary>
    public class NativeCallTests
    {
        [Fact]
        public void NoCaretBoxHidesTheCaretWhenFocused()
        {
            CustomTextBoxNoCaret box = new CustomTextBoxNoCaret { Size = new Size(100, 20) };
            using (Form form = Draw.Host(new Button(), box))
            {
                Assert.True(box.Focus());
                // Pumps pending messages so the focus handling runs before Focused is read.
                Application.DoEvents();
                Assert.True(box.Focused);
            }
        }

        [Fact]
        public void PressOnTheTitleBarHandsTheDragToTheWindow()
        {
            CustomTitleBar bar = new CustomTitleBar(400, "Caption", CustomTitleBar.VisibleButtons.Close);
            using (Form form = Draw.Host(bar))
            {
                // Draw.Raise invokes the protected OnMouseDown directly with a mouse event at 100,
                // 10 on the bar.
                Draw.Raise(bar, "OnMouseDown", Draw.Left(100, 10));
                Application.DoEvents();
                // The host form must still be visible once the drag handling has run.
                Assert.True(form.Visible);
            }
        }
    }
}
