/*
 * Tests CustomMessageBox by showing it modally while a WinForms timer, ticking on the same UI
 * thread inside the dialog's message loop, finds the visible MessageForm, runs the test's checks
 * on it and then presses a button or activates another form. Anything the checks throw is caught
 * inside the tick and rethrown only after Show returns, so an assertion never escapes into the
 * message loop. Layout tests read button positions through Bounds, which also asserts that each
 * button is visible and not cut off at the bottom.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CustomControlsNameSpace;
using Xunit;
using Buttons = CustomControlsNameSpace.CustomMessageBox.eDialogButtons;

namespace Tests.Controls
{
    public class MessageBoxTests
    {
        /// <summary>
        /// Shows the message box, hands the open dialog to inspect, then presses the named button
        /// (or, with press null, activates another form) and returns what Show returned.
        /// </summary>
        private static DialogResult ShowAndPress(Buttons buttons, string press, Action<Form> inspect, params string[] captions)
        {
            // Holds the first exception from inspect, or the timeout message. It is kept until
            // Show returns because throwing inside the Tick handler would land in the modal loop
            // rather than in the test.
            Exception failure = null;
            // Shown in place of a button press when press is null, to take activation away from
            // the dialog.
            Form other = new Form();
            int ticks = 0;
            // At 100 ms per tick, the first tick that finds the dialog acts, and the count
            // reaching 11 gives about one second for the dialog to close.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Ticks before the dialog is visible return early without counting, so ticks
                // counts from the dialog's first appearance.
                Form dialog = Application.OpenForms.OfType<MessageForm>().FirstOrDefault(form => form.Visible);
                if (dialog == null)
                    return;
                // Only the first tick with a visible dialog inspects and acts. Later ticks only
                // watch for a dialog that fails to close.
                if (++ticks > 1)
                {
                    // Still open a second after the press or the activation.
                    if (ticks > 10)
                    {
                        // An earlier inspect failure is kept over the timeout message. Closing the
                        // dialog lets Show return, so the test ends instead of hanging.
                        failure = failure ?? new Exception("The dialog stayed open");
                        dialog.Close();
                    }
                    return;
                }
                try
                {
                    inspect(dialog);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                // The control is looked up by its Name, so press must match a button name such as
                // bttOk.
                if (press != null)
                    ((Button)dialog.Controls[press]).PerformClick();
                else
                    other.Show();
            };
            timer.Start();
            // Blocks until the dialog closes. A missing caption becomes an empty string, which
            // leaves that button's own text in place, as the Cancel text in the wide-caption test
            // shows.
            DialogResult result = CustomMessageBox.Show(null, "Some text to show", "Title", buttons, captions.ElementAtOrDefault(0) ?? "", captions.ElementAtOrDefault(1) ?? "", captions.ElementAtOrDefault(2) ?? "");
            // Disposed before any rethrow, so a failed test does not leave the timer ticking into
            // later tests.
            timer.Dispose();
            other.Dispose();
            if (failure != null)
                throw failure;
            return result;
        }

        /// <summary>
        /// Gives a named control's bounds in the dialog's client coordinates, after asserting that
        /// it is visible and that its bottom edge lies within the client height.
        /// </summary>
        private static Rectangle Bounds(Form dialog, string name)
        {
            Control control = dialog.Controls[name];
            Assert.True(control.Visible, name + " is visible");
            Assert.True(control.Bottom <= dialog.ClientSize.Height, name + " is shown whole");
            return control.Bounds;
        }

        [Fact]
        public void OneButtonSitsRightInA400WideDialog()
        {
            // With one OK button the dialog is 400 wide and the button is 100 by 50 at x 280, so
            // its right edge sits at 380, 20 short of the width.
            DialogResult result = ShowAndPress(Buttons.OK, "bttOk", dialog =>
            {
                Assert.Equal(400, dialog.Width);
                Assert.Equal(new Rectangle(280, 160, 100, 50), Bounds(dialog, "bttOk"));
                Assert.Equal("OK", dialog.Controls["bttOk"].Text);
                Assert.False(dialog.Controls["bttCancel"].Visible);
                Label text = (Label)dialog.Controls["lblText"];
                // The label's text begins after its left padding, which must be at or right of the
                // image's right edge, so the text never overlaps the icon.
                Assert.True(text.Left + text.Padding.Left >= dialog.Controls["picImage"].Right);
            });
            Assert.Equal(DialogResult.OK, result);
        }

        [Theory]
        [InlineData(Buttons.OKCancel, "bttCancel", DialogResult.Cancel)]
        [InlineData(Buttons.YesNo, "bttYes", DialogResult.Yes)]
        [InlineData(Buttons.YesNoCancel, "bttNo", DialogResult.No)]
        public void PressedButtonGivesItsResult(Buttons buttons, string press, DialogResult expected)
        {
            // The bounds check runs inside inspect, so the pressed button is also asserted to be
            // visible and whole before it is clicked.
            Assert.Equal(expected, ShowAndPress(buttons, press, dialog => Bounds(dialog, press)));
        }

        [Fact]
        public void WideCaptionWidensItsButtonAndTheDialog()
        {
            string caption = "A caption much wider than the smallest button width";
            // The captions fill Yes and No. The third caption is empty, so Cancel keeps its own
            // text.
            DialogResult result = ShowAndPress(Buttons.YesNoCancel, "bttCancel", dialog =>
            {
                Rectangle yes = Bounds(dialog, "bttYes"), no = Bounds(dialog, "bttNo"), cancel = Bounds(dialog, "bttCancel");
                Assert.Equal(caption, dialog.Controls["bttYes"].Text);
                Assert.Equal("Later", dialog.Controls["bttNo"].Text);
                Assert.Equal("Cancel", dialog.Controls["bttCancel"].Text);
                // Only the wide caption grows its button; No keeps the 100 minimum.
                Assert.True(yes.Width > 200);
                Assert.Equal(100, no.Width);
                // The width is the three button widths plus 80, which is four 20 gaps: before each
                // button and after the last. For example, Yes 250, No 100 and Cancel 100 give 530.
                Assert.Equal(yes.Width + no.Width + cancel.Width + 80, dialog.Width);
                Assert.Equal(new[] { 20, yes.Right + 20, no.Right + 20 }, new[] { yes.X, no.X, cancel.X });
            }, caption, "Later");
            Assert.Equal(DialogResult.Cancel, result);
        }

        [Fact]
        public void DialogWithoutButtonsClosesWhenAnotherWindowIsActivated()
        {
            // With press null the timer shows another form instead of clicking. The dialog must
            // close on losing activation and report Cancel.
            DialogResult result = ShowAndPress(Buttons.None, null, dialog =>
            {
                Assert.False(dialog.Controls["bttOk"].Visible);
            });
            Assert.Equal(DialogResult.Cancel, result);
        }
    }
}
