/*
 * Runs a title bar for a borderless window: it draws the caption, hosts minimize, maximize and
 * close picture buttons, and lets the user drag the window by the bar. Each action targets the
 * direct parent when it is a Form, otherwise the parent's parent as a Form. Button images switch
 * between inactive, normal and hover sets. FormActivated and FormDeactivate set isActive, and each
 * MouseLeave handler reads it to pick the image it restores. Pointer entry and exit on the bar,
 * the icon and the buttons are all relayed through TitleBarMouseEnter and TitleBarMouseLeave.
 * OnPaint measures the caption with the parent form's font, then either centres it clear of the
 * buttons or left-aligns it and cuts it down with "..." to fit.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CustomControlsNameSpace
{
    public partial class CustomTitleBar : UserControl
    {
        /// <summary>
        /// Sending WM_NCLBUTTONDOWN with HT_CAPTION makes Windows treat a left press as a press on
        /// the window caption, which starts the system move loop used for dragging.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Only the MouseLeave handlers read this, to choose between the normal and inactive image
        /// when the pointer leaves a button.
        /// </summary>
        private bool isActive = false;
        private string captionString = "";
        private bool isCaptionCentered = true;

        /// <summary>
        /// Distance from the leftmost visible button to the right edge; with the designer layout
        /// this is 400 - 258 = 142 for all three buttons and 400 - 350 = 50 for Close alone, and it
        /// stays 0 for None.
        /// </summary>
        private int visibleButtonSize;

        public enum VisibleButtons
        {
            None,
            MinimizeMaximizeClose,
            Close
        }

        /// <summary>
        /// OnPaint reads this to decide whether the minimize or the close button's left edge limits
        /// a centred caption.
        /// </summary>
        private VisibleButtons currentVisibleButtons;

        public delegate void TitleBarCloseEventHandler(object sender, System.EventArgs e);
        /// <summary>
        /// Raised when the pointer enters the bar, the icon or any of the three buttons.
        /// </summary>
        public event EventHandler TitleBarMouseEnter;
        protected virtual void OnTitleBarMouseEnter(EventArgs e)
        {
            TitleBarMouseEnter?.Invoke(this, e);
        }

        public delegate void TitleBarMouseEnterEventHandler(object sender, System.EventArgs e);
        /// <summary>
        /// Raised when the pointer leaves the bar, the icon or any of the three buttons.
        /// </summary>
        public event EventHandler TitleBarMouseLeave;
        protected virtual void OnTitleBarMouseLeave(EventArgs e)
        {
            TitleBarMouseLeave?.Invoke(this, e);
        }

        public delegate void TitleBarMouseLeaveEventHandler(object sender, System.EventArgs e);
        /// <summary>
        /// Raised only from pbClose_Click, when the direct parent form's Name is "SessionWindow",
        /// and before that form is closed.
        /// </summary>
        public event EventHandler TitleBarCloseEvent;
        protected virtual void OnTitleBarCloseEvent(System.EventArgs e)
        {
            TitleBarCloseEvent?.Invoke(this, e);
        }
        /// <summary>
        /// captionCentered chooses between a caption centred on the bar and one left-aligned and
        /// shortened with "..." to fit. The buttons show inactive images until FormActivated is
        /// called.
        /// </summary>
        public CustomTitleBar(int width, string caption, VisibleButtons visibleButtons, bool captionCentered = true)
        {
            InitializeComponent();
            // Set after InitializeComponent so the right-anchored buttons follow the new right
            // edge instead of staying at the designer's 400-pixel positions.
            Width = width;
            pbIcon.Image = Properties.Resources.AppIcon_White.ToBitmap();
            pbMinimize.Image = Properties.Resources.minimize_inactive;
            pbMaximize.Image = Properties.Resources.maximize_inactive;
            pbClose.Image = Properties.Resources.close_inactive;
            captionString = caption;
            // Lets the bar stretch with the width of its container.
            Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            isCaptionCentered = captionCentered;
            currentVisibleButtons = visibleButtons;

            switch (visibleButtons)
            {
                case VisibleButtons.None:
                    pbMinimize.Visible = false;
                    pbMaximize.Visible = false;
                    pbClose.Visible = false;
                    break;
                case VisibleButtons.MinimizeMaximizeClose:
                    pbMinimize.Visible = true;
                    pbMaximize.Visible = true;
                    pbClose.Visible = true;
                    visibleButtonSize = Width - pbMinimize.Location.X;
                    break;
                case VisibleButtons.Close:
                    pbMinimize.Visible = false;
                    pbMaximize.Visible = false;
                    pbClose.Visible = true;
                    visibleButtonSize = Width - pbClose.Location.X;
                    break;
                default:
                    break;
            }

            // The bar and the icon share these handlers; the buttons raise the same events from
            // their own handlers hooked up in InitializeComponent.
            MouseEnter += CustomTitleBar_MouseEnter;
            MouseLeave += CustomTitleBar_MouseLeave;
            pbIcon.MouseEnter += CustomTitleBar_MouseEnter;
            pbIcon.MouseLeave += CustomTitleBar_MouseLeave;
        }

        private void CustomTitleBar_MouseEnter(object sender, EventArgs e)
        {
            OnTitleBarMouseEnter(e);
        }

        private void CustomTitleBar_MouseLeave(object sender, EventArgs e)
        {
            OnTitleBarMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Set before any drawing so the caption text is rendered with this hint.
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            base.OnPaint(e);
            // An empty caption draws nothing, so the bar shows only the icon and buttons.
            if (!captionString.Equals(""))
            {
                System.Drawing.Font parentFont;
                // The caption uses the font of the form that hosts the bar, found one level up or
                // two levels up, not the bar's own Roboto font.
                if (Parent is Form)
                {
                    parentFont = Parent.Font;
                }
                else
                {
                    parentFont = Parent.Parent.Font;
                }

                // Passing Width as the layout width means a caption longer than the bar is
                // measured as wrapped lines, so the width never exceeds Width.
                System.Drawing.SizeF captionSize = e.Graphics.MeasureString(captionString, parentFont, Width, System.Drawing.StringFormat.GenericTypographic);
                int captionLocation_X = 0;
                string captionDisplay = captionString;
                if (isCaptionCentered)
                {
                    // Example: bar width 400 and caption width 100 give x = 150, ending at 250,
                    // left of the minimize button at 258.
                    captionLocation_X = (int)((Width - captionSize.Width) / 2.0F);
                    // When the centred caption would run into the leftmost visible button, it is
                    // re-centred in the gap between 29 (the icon's right edge, 10 + 19) and that
                    // button. With None the hidden close button's position is still used.
                    if ((captionLocation_X + captionSize.Width) > (currentVisibleButtons == VisibleButtons.MinimizeMaximizeClose ? pbMinimize.Location.X : pbClose.Location.X))
                    {
                        // Example with all buttons at width 400: a 220-wide caption first gets x =
                        // 90 and ends at 310, past 258, so x becomes 29 + (int)((258 - 29 - 220) /
                        // 2) = 29 + 4 = 33.
                        captionLocation_X = 29 + (int)(((currentVisibleButtons == VisibleButtons.MinimizeMaximizeClose ? pbMinimize.Location.X : pbClose.Location.X) - 29 - captionSize.Width) / 2.0F);
                    }
                }
                else
                {
                    // Left-aligned captions start at x = 39 and may use Width - 189 pixels, 211
                    // for a 400-wide bar.
                    captionLocation_X = 39;
                    int maxCaptionWidth = Width - 189;
                    if (captionSize.Width > maxCaptionWidth)
                    {
                        string baseText = captionDisplay;
                        string suffix = "";
                        // A localized state suffix such as " (Pause)" is split off and kept whole,
                        // so only the text before it gets shortened.
                        if (captionDisplay.IndexOf(" (" + ApplicationUtils.localization.getString("SHARINGWINDOW_TITLESTATE", "Pause") + ")") >= 0)
                        {
                            suffix = " (" + ApplicationUtils.localization.getString("SHARINGWINDOW_TITLESTATE", "Pause") + ")";
                            baseText = baseText.Replace(suffix, "");
                        }
                        else if (captionDisplay.IndexOf(" (" + ApplicationUtils.localization.getString("PRESENTERWINDOW_TITLESTATE", "Pause") + ")") >= 0)
                        {
                            suffix = " (" + ApplicationUtils.localization.getString("PRESENTERWINDOW_TITLESTATE", "Pause") + ")";
                            baseText = baseText.Replace(suffix, "");
                        }
                        // Each pass drops one character from the base text, rebuilds it as base +
                        // "..." + suffix, and measures again. The loop stops once the caption fits
                        // or captionDisplay is empty.
                        do
                        {
                            // When no base text remains, characters are cut from the end of the
                            // whole caption and the dots are stripped, so the suffix itself is
                            // eaten away.
                            if (baseText.Length == 0)
                            {
                                captionDisplay = captionDisplay.Remove(captionDisplay.Length - 1);
                                captionDisplay = captionDisplay.Replace("...", "");
                                captionDisplay = captionDisplay.Replace(".", "");
                            }
                            else
                            {
                                baseText = baseText.Remove(baseText.Length - 1);
                                if (!suffix.Equals(""))
                                {
                                    captionDisplay = baseText + "..." + suffix;
                                }
                                else
                                {
                                    captionDisplay = baseText + "...";
                                }
                            }
                            captionSize = e.Graphics.MeasureString(captionDisplay, parentFont, Width, System.Drawing.StringFormat.GenericTypographic);
                        } while ((captionSize.Width > maxCaptionWidth) && ((baseText.Length >= 0) && (captionDisplay.Length > 0)));
                        
                    }


                }
                // Centres the text vertically in the designer height of 39: a caption 18 high
                // gives (int)10.5 = 10.
                int captionLocation_Y = (int)((39.0F - captionSize.Height) / 2.0F);

                e.Graphics.DrawString(captionDisplay, parentFont, System.Drawing.Brushes.White, captionLocation_X, captionLocation_Y, System.Drawing.StringFormat.GenericTypographic);
            }
        }

        public void SetCommandsEnabled(bool enabled)
        {
            pbMinimize.Enabled = enabled;
            pbMaximize.Enabled = enabled;
            pbClose.Enabled = enabled;
        }

        public void SetIconVisibility(bool visible)
        {
            pbIcon.Visible = visible;
        }

        /// <summary>
        /// Invalidate queues a repaint, so OnPaint measures and draws the new caption.
        /// </summary>
        public void SetCaption(string caption)
        {
            captionString = caption;
            Invalidate();
        }

        /// <summary>
        /// Switches the button images right away; a later MouseLeave also restores normal images,
        /// because isActive is now true.
        /// </summary>
        public void FormActivated()
        {
            isActive = true;
            pbMinimize.Image = Properties.Resources.minimize_normal;
            pbMaximize.Image = Properties.Resources.maximize_normal;
            pbClose.Image = Properties.Resources.close_normal;
        }

        /// <summary>
        /// Reverses FormActivated, so images restored by MouseLeave are the inactive set.
        /// </summary>
        public void FormDeactivate()
        {
            isActive = false;
            pbMinimize.Image = Properties.Resources.minimize_inactive;
            pbMaximize.Image = Properties.Resources.maximize_inactive;
            pbClose.Image = Properties.Resources.close_inactive;
        }

        /// <summary>
        /// Written by pbMaximize_Click and read by pbMinimize_Click, only when the bar sits inside
        /// another control rather than directly on a form.
        /// </summary>
        private System.Drawing.Point LocationBeforeMaximize;

        /// <summary>
        /// With a direct parent form this minimizes the form. Inside another control, it returns a
        /// form that is not Normal to Normal and moves it back to the saved location.
        /// </summary>
        private void pbMinimize_Click(object sender, EventArgs e)
        {
            if (Parent is Form)
            {
                (Parent as Form).WindowState = FormWindowState.Minimized;
            }
            else
            {
                if ((Parent.Parent as Form).WindowState != FormWindowState.Normal)
                {
                    (Parent.Parent as Form).WindowState = FormWindowState.Normal;
                    (Parent.Parent as Form).Location = LocationBeforeMaximize;
                }                
            }
            Invalidate();
        }

        /// <summary>
        /// With a direct parent form this maximizes the form. Inside another control, it first
        /// saves the form's location and then maximizes.
        /// </summary>
        private void pbMaximize_Click(object sender, EventArgs e)
        {
            if (Parent is Form)
            {
                (Parent as Form).WindowState = FormWindowState.Maximized;
            }
            else
            {
                // Skipping an already maximized form keeps a second click from overwriting the
                // saved location with the maximized one.
                if ((Parent.Parent as Form).WindowState != FormWindowState.Maximized)
                {
                    LocationBeforeMaximize = (Parent.Parent as Form).Location;
                    (Parent.Parent as Form).WindowState = FormWindowState.Maximized;
                }
            }
            Invalidate();
        }

        /// <summary>
        /// A form one level up is closed directly. A form two levels up is set to Normal first and
        /// then closed.
        /// </summary>
        private void pbClose_Click(object sender, EventArgs e)
        {
            if (Parent is Form)
            {
                // Subscribers get TitleBarCloseEvent before Close runs, while the form is still
                // open.
                if ((Parent as Form).Name.Equals("SessionWindow"))
                {
                    OnTitleBarCloseEvent(e);
                }
                (Parent as Form).Close();
            }
            else
            {
                (Parent.Parent as Form).WindowState = FormWindowState.Normal;
                (Parent.Parent as Form).Close();
            }
            
        }

        /// <summary>
        /// Activates the form and shows the hover image. Inside another control this happens only
        /// while the form is maximized; TitleBarMouseEnter is raised in every case.
        /// </summary>
        private void pbMinimize_MouseEnter(object sender, EventArgs e)
        {
            if (Parent is Form)
            {
                (Parent as Form).Activate();
                pbMinimize.Image = Properties.Resources.minimize_over;
            }
            else
            {
                if ((Parent.Parent as Form).WindowState == FormWindowState.Maximized)
                {
                    (Parent.Parent as Form).Activate();
                    pbMinimize.Image = Properties.Resources.minimize_over;
                }
            }
            OnTitleBarMouseEnter(e);
        }

        /// <summary>
        /// The restored image depends on isActive, not on the image that was shown before the
        /// hover.
        /// </summary>
        private void pbMinimize_MouseLeave(object sender, EventArgs e)
        {
            if (isActive)
            {
                pbMinimize.Image = Properties.Resources.minimize_normal;
            }
            else
            {
                pbMinimize.Image = Properties.Resources.minimize_inactive;
            }
            OnTitleBarMouseLeave(e);
        }

        /// <summary>
        /// Same as pbMinimize_MouseEnter, except that inside another control the hover happens only
        /// while the form is Normal.
        /// </summary>
        private void pbMaximize_MouseEnter(object sender, EventArgs e)
        {
            if (Parent is Form)
            {
                (Parent as Form).Activate();
                pbMaximize.Image = Properties.Resources.maximize_over;
            }
            else
            {
                if ((Parent.Parent as Form).WindowState == FormWindowState.Normal)
                {
                    (Parent.Parent as Form).Activate();
                    pbMaximize.Image = Properties.Resources.maximize_over;
                }
            }
            OnTitleBarMouseEnter(e);
        }

        private void pbMaximize_MouseLeave(object sender, EventArgs e)
        {
            if (isActive)
            {
                pbMaximize.Image = Properties.Resources.maximize_normal;
            }
            else
            {
                pbMaximize.Image = Properties.Resources.maximize_inactive;
            }
            OnTitleBarMouseLeave(e);
        }

        /// <summary>
        /// Close always activates its form and shows the hover image, whichever level the form is
        /// on.
        /// </summary>
        private void pbClose_MouseEnter(object sender, EventArgs e)
        {
            if (Parent is Form)
            {
                (Parent as Form).Activate();
            }
            else
            {
                (Parent.Parent as Form).Activate();
            }
            pbClose.Image = Properties.Resources.close_over;
            OnTitleBarMouseEnter(e);
        }

        private void pbClose_MouseLeave(object sender, EventArgs e)
        {
            if (isActive)
            {
                pbClose.Image = Properties.Resources.close_normal;
            }
            else
            {
                pbClose.Image = Properties.Resources.close_inactive;
            }
            OnTitleBarMouseLeave(e);
        }

        /// <summary>
        /// Only the left button starts a drag; other buttons do nothing here.
        /// </summary>
        private void CustomTitleBar_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Releasing the capture the control took on the press lets the form handle the
                // caption message as a real caption press.
                CustomTitleBar.ReleaseCapture();
                if (Parent is Form)
                {
                    // The message goes to the form's handle, one or two levels up, so the whole
                    // window moves and not just this control.
                    CustomTitleBar.SendMessage(Parent.Handle, CustomTitleBar.WM_NCLBUTTONDOWN, CustomTitleBar.HT_CAPTION, 0);
                }
                else
                {
                    CustomTitleBar.SendMessage(Parent.Parent.Handle, CustomTitleBar.WM_NCLBUTTONDOWN, CustomTitleBar.HT_CAPTION, 0);
                }
            }
        }
    }
}
