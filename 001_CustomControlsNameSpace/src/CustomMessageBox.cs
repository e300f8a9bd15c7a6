/*
 * Builds and shows a modal message dialog on a MessageForm, sized to fit its button captions. Show
 * measures the three captions and turns each width into a button width with padding and a minimum.
 * Then, for each eDialogButtons value, it sets the dialog width, the text label size and the place
 * of each used button, hiding the rest. Buttons sit in a row at y 160, shifted right so the row
 * ends one padding before the right edge. With None no buttons show and the dialog closes itself
 * when it loses activation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CustomControlsNameSpace.Properties;

namespace CustomControlsNameSpace
{
    public static class CustomMessageBox
    {
        #region Enumerators

        /// <summary>
        /// Message Dialog Buttons enumeration.
        /// </summary>
        public enum eDialogButtons
        {
            /// <summary>
            /// No buttons
            /// </summary>
            None,
            /// <summary>
            /// OK button only
            /// </summary>
            OK,
            /// <summary>
            /// OK and Cancel buttons
            /// </summary>
            OKCancel,
            /// <summary>
            /// Yes and No buttons
            /// </summary>
            YesNo,
            /// <summary>
            /// Yes, No and Cancel buttons.
            /// </summary>
            YesNoCancel
        }
        #endregion

        /// <summary>
        /// Created once from the application icon when the class is first used, and shared by every
        /// dialog.
        /// </summary>
        private static Image Image = Resources.AppIcon.ToBitmap();
        
        /// <summary>
        /// Show a MessageBox.
        /// </summary>
        /// <param name="Text">String containing the text message.</param>
        /// <param name="Title">String containing the message title.</param>
        /// <returns></returns>
        public static DialogResult Show(Form owner, string Text, string Title, eDialogButtons Buttons, string FirstButtonText = "", string SecondButtonText = "", string ThirdButtonText = "")
        {
            // The second argument tells the form whether any buttons are requested.
            MessageForm Dlg = new MessageForm(Title, Buttons != eDialogButtons.None);

            Dlg.Owner = owner;

            Dlg.Text = Title;
            Dlg.picImage.Image = Image;
            Dlg.lblText.Text = Text;

            // Captions are measured with the dialog's own Graphics and font; an empty caption
            // measures 0 wide and ends up at ButtonWidthMin.
            Graphics graphics = Dlg.CreateGraphics();
            SizeF FirstTextSize = graphics.MeasureString(FirstButtonText, Dlg.Font, Dlg.Width, StringFormat.GenericTypographic);
            SizeF SecondTextSize = graphics.MeasureString(SecondButtonText, Dlg.Font, Dlg.Width, StringFormat.GenericTypographic);
            SizeF ThirdTextSize = graphics.MeasureString(ThirdButtonText, Dlg.Font, Dlg.Width, StringFormat.GenericTypographic);
            graphics.Dispose();

            // The cast truncates: an 85.6 px caption gives (Int32)(85.6 + 40) = 125, while a 30 px
            // caption gives 70, which is raised to 100.
            Int32 FirstButtonWidth = Math.Max((Int32)(FirstTextSize.Width + (2 * ApplicationUtils.ButtonPaddingInternal)), ApplicationUtils.ButtonWidthMin);
            Int32 SecondButtonWidth = Math.Max((Int32)(SecondTextSize.Width + (2 * ApplicationUtils.ButtonPaddingInternal)), ApplicationUtils.ButtonWidthMin);
            Int32 ThirdButtonWidth = Math.Max((Int32)(ThirdTextSize.Width + (2 * ApplicationUtils.ButtonPaddingInternal)), ApplicationUtils.ButtonWidthMin);
            switch (Buttons)
            {
                // No size is set here; the dialog closes and is disposed through
                // Message_Deactivate as soon as another window is activated, which ends
                // ShowDialog.
                case eDialogButtons.None:
                    Dlg.Deactivate += Message_Deactivate;

                    Dlg.bttOk.Visible = false;
                    Dlg.bttYes.Visible = false;
                    Dlg.bttNo.Visible = false;
                    Dlg.bttCancel.Visible = false;
                    break;
                case eDialogButtons.OK:
                    // One button plus a gap on each side. For example 125 + 2 * 20 = 165, so the
                    // width stays at the minimum 400 and adderX = 235 puts the button at x 255,
                    // ending 20 px from the right edge.
                    Int32 ButtonsWidth = FirstButtonWidth + (ApplicationUtils.ButtonPaddingExternal * 2);

                    Int32 newWidth = Math.Max(400, ButtonsWidth);
                    Int32 adderX = newWidth - ButtonsWidth;
                    // Dialog size
                    Dlg.Size = new Size(newWidth, 200);
                    // The label is capped at the dialog width minus 20 and at 115 px high.
                    Dlg.lblText.MaximumSize = new Size(Math.Max(400, ButtonsWidth) - 20, 115);
                    Dlg.lblText.Size = new Size(Math.Max(400, ButtonsWidth) - 20, 115);

                    Dlg.bttOk.Size = new Size(FirstButtonWidth, ApplicationUtils.ButtonHeight);
                    Dlg.bttOk.Location = new Point(adderX + ApplicationUtils.ButtonPaddingExternal, 160);
                    Dlg.bttYes.Visible = false;
                    Dlg.bttNo.Visible = false;
                    Dlg.bttCancel.Visible = false;
                    // The width was computed from the empty string, so the default caption gets
                    // the minimum width.
                    if (FirstButtonText.Equals(""))
                        Dlg.bttOk.Text = "OK";
                    else
                        Dlg.bttOk.Text = FirstButtonText;

                    break;
                case eDialogButtons.OKCancel:
                    // Two buttons and three gaps: left of the first, between them and right of the
                    // second.
                    ButtonsWidth = FirstButtonWidth + SecondButtonWidth + (ApplicationUtils.ButtonPaddingExternal * 3);
                    
                    newWidth = Math.Max(400, ButtonsWidth);
                    adderX = newWidth - ButtonsWidth;
                    // Dialog size
                    Dlg.Size = new Size(newWidth, 200);
                    Dlg.lblText.MaximumSize = new Size(Math.Max(400, ButtonsWidth) - 20, 115);
                    Dlg.lblText.Size = new Size(Math.Max(400, ButtonsWidth) - 20, 115);

                    Dlg.bttOk.Size = new Size(FirstButtonWidth, ApplicationUtils.ButtonHeight);
                    Dlg.bttOk.Location = new Point(adderX + ApplicationUtils.ButtonPaddingExternal, 160);
                    Dlg.bttCancel.Size = new Size(SecondButtonWidth, ApplicationUtils.ButtonHeight);
                    // Starts one padding after the OK button's right edge.
                    Dlg.bttCancel.Location = new Point(adderX + ApplicationUtils.ButtonPaddingExternal + FirstButtonWidth + ApplicationUtils.ButtonPaddingExternal, 160);
                    Dlg.bttYes.Visible = false;
                    Dlg.bttNo.Visible = false;
                    if (FirstButtonText.Equals(""))
                        Dlg.bttOk.Text = "OK";
                    else
                        Dlg.bttOk.Text = FirstButtonText;

                    if (SecondButtonText.Equals(""))
                        Dlg.bttCancel.Text = "Cancel";
                    else
                        Dlg.bttCancel.Text = SecondButtonText;

                    break;


                case eDialogButtons.YesNo:
                    ButtonsWidth = FirstButtonWidth + SecondButtonWidth + (ApplicationUtils.ButtonPaddingExternal * 3);
                    
                    newWidth = Math.Max(400, ButtonsWidth);
                    adderX = newWidth - ButtonsWidth;
                    // Dialog size
                    Dlg.Size = new Size(newWidth, 200);
                    Dlg.lblText.MaximumSize = new Size(Math.Max(400, ButtonsWidth) - 20, 115);
                    Dlg.lblText.Size = new Size(Math.Max(400, ButtonsWidth) - 20, 115);

                    Dlg.bttYes.Size = new Size(FirstButtonWidth, ApplicationUtils.ButtonHeight);
                    Dlg.bttYes.Location = new Point(adderX + ApplicationUtils.ButtonPaddingExternal, 160);
                    Dlg.bttNo.Size = new Size(SecondButtonWidth, ApplicationUtils.ButtonHeight);
                    Dlg.bttNo.Location = new Point(adderX + ApplicationUtils.ButtonPaddingExternal + FirstButtonWidth + ApplicationUtils.ButtonPaddingExternal, 160);
                    Dlg.bttOk.Visible = false;
                    Dlg.bttCancel.Visible = false;
                    if (FirstButtonText.Equals(""))
                        Dlg.bttYes.Text = "Yes";
                    else
                        Dlg.bttYes.Text = FirstButtonText;

                    if (SecondButtonText.Equals(""))
                        Dlg.bttNo.Text = "No";
                    else
                        Dlg.bttNo.Text = SecondButtonText;

                    break;
                case eDialogButtons.YesNoCancel:
                    // Three buttons and four gaps; widths 100, 100 and 120 give 320 + 80 = 400, so
                    // adderX is 0 and the row fills the dialog exactly, while a wider row widens
                    // the dialog with it.
                    ButtonsWidth = FirstButtonWidth + SecondButtonWidth + ThirdButtonWidth + (ApplicationUtils.ButtonPaddingExternal * 4);
                    

                    newWidth = Math.Max(400, ButtonsWidth);
                    adderX = newWidth - ButtonsWidth;
                    // Dialog size
                    Dlg.Size = new Size(newWidth, 200);
                    Dlg.lblText.MaximumSize = new Size(Math.Max(400, ButtonsWidth) - 20, 115);
                    Dlg.lblText.Size = new Size(Math.Max(400, ButtonsWidth) - 20, 115);

                    Dlg.bttYes.Size = new Size(FirstButtonWidth, ApplicationUtils.ButtonHeight);
                    Dlg.bttYes.Location = new Point(adderX + ApplicationUtils.ButtonPaddingExternal, 160);
                    Dlg.bttNo.Size = new Size(SecondButtonWidth, ApplicationUtils.ButtonHeight);
                    Dlg.bttNo.Location = new Point(adderX + ApplicationUtils.ButtonPaddingExternal + FirstButtonWidth + ApplicationUtils.ButtonPaddingExternal, 160);
                    Dlg.bttCancel.Size = new Size(ThirdButtonWidth, ApplicationUtils.ButtonHeight);
                    // x = adderX + 20 + first width + 20 + second width + 20 with the default
                    // padding.
                    Dlg.bttCancel.Location = new Point(adderX + ApplicationUtils.ButtonPaddingExternal + FirstButtonWidth + ApplicationUtils.ButtonPaddingExternal + SecondButtonWidth + ApplicationUtils.ButtonPaddingExternal, 160);
                    // Only OK is hidden; Yes, No and Cancel keep the visibility the form gave
                    // them.
                    Dlg.bttOk.Visible = false;
                    if (FirstButtonText.Equals(""))
                        Dlg.bttYes.Text = "Yes";
                    else
                        Dlg.bttYes.Text = FirstButtonText;

                    if (SecondButtonText.Equals(""))
                        Dlg.bttNo.Text = "No";
                    else
                        Dlg.bttNo.Text = SecondButtonText;

                    if (ThirdButtonText.Equals(""))
                        Dlg.bttCancel.Text = "Cancel";
                    else
                        Dlg.bttCancel.Text = ThirdButtonText;
                    break;
            }

            // Blocks until the dialog closes; the closed dialog is then disposed.
            using (Dlg)
            {
                return Dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Used only in the no-button case: sender is the dialog that lost activation, and it is
        /// closed and disposed at once.
        /// </summary>
        private static void Message_Deactivate(object sender, EventArgs e)
        {
            ((MessageForm)sender).Close();
            ((MessageForm)sender).Dispose();

        }
    }


}
