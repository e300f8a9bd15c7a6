/*
 * A vertical scroll bar whose inner thumb panel is dragged within a track panel; each drag step
 * clamps the thumb, turns its top into a fraction of the travel and raises MenuScroll with it. The
 * bar starts hidden, and ShowScrollBar shows it and starts a one-second countdown that hides it
 * again. Mouse enter and leave handlers share flags that pause the countdown while the pointer is
 * on the bar and end a drag when it leaves the thumb. The host places and sizes the thumb from its
 * own content through SetPercentage and SetScrollHeight.
 */
using System;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;

namespace CustomControlsNameSpace
{
    public class CustomScrollBar : UserControl
    {
        /// <summary>
        /// The hide countdown; StartTimer replaces it on each call, so the second restarts from the
        /// latest show.
        /// </summary>
        System.Timers.Timer showTimer;
        /// <summary>
        /// True while the pointer is over the track or thumb; ShowScrollBar then neither shows nor
        /// restarts the countdown.
        /// </summary>
        private bool isMouseOnScrollBar = false;
        private bool isMouseDown = false;
        /// <summary>
        /// Only X is read back, so the thumb keeps its column while dragged.
        /// </summary>
        private Point oldPosition;
        /// <summary>
        /// Press point in thumb coordinates, kept so the grabbed spot stays under the cursor while
        /// dragging.
        /// </summary>
        private Point clickPosition;
        private System.ComponentModel.IContainer components;
        private Panel pnlScroll;
        private Panel pnlScrollBar;

        public event EventHandler MenuScroll;

        public delegate void MenuScrollEventHandler(object sender, MenuScroolEventArgs e);

        protected virtual void OnMenuScroll(MenuScroolEventArgs e)
        {
            MenuScroll?.Invoke(this, e);
        }

        /// <summary>
        /// The track is inset one pixel on each side, and the thumb defaults to three times its
        /// width tall; width 20 and height 200 give an 18 by 198 track with an 18 by 54 thumb.
        /// </summary>
        public CustomScrollBar(int width, int height)
        {
            InitializeComponent();
            this.Size = new Size(width, height);
            this.BackColor = Color.Transparent;

            pnlScrollBar.Size = new Size(width - 2, height - 2);
            pnlScrollBar.Location = new Point(1, 1);
            pnlScrollBar.BackColor = Color.Transparent;
            pnlScrollBar.MouseWheel += PnlScrollBar_MouseWheel;

            pnlScroll.Size = new Size(width - 2, (width - 2) * 3);
            pnlScroll.Location = new Point(0, 0);
            pnlScroll.BackColor = Color.FromArgb(255, 228, 228, 228);

            this.Visible = false;
        }

        private void PnlScrollBar_MouseWheel(object sender, MouseEventArgs e)
        {
            this.OnMouseWheel(e);
        }

        private void PnlScrollBar_MouseEnter(object sender, EventArgs e)
        {
            isMouseOnScrollBar = true;
            pnlScroll.BackColor = Color.FromArgb(255, 0, 0, 0);
            this.Invalidate();
        }

        private void PnlScrollBar_MouseLeave(object sender, EventArgs e)
        {
            isMouseOnScrollBar = false;
            pnlScroll.BackColor = Color.FromArgb(255, 228, 228, 228);
            this.Invalidate();
        }

        /// <summary>
        /// Stopping the countdown keeps the bar visible while the pointer rests on the thumb.
        /// </summary>
        private void PnlScroll_MouseEnter(object sender, EventArgs e)
        {
            StopTimer();
            isMouseOnScrollBar = true;
            pnlScroll.BackColor = Color.FromArgb(255, 0, 0, 0);
            this.Invalidate();
        }

        /// <summary>
        /// Leaving the thumb restarts the countdown and ends any drag in progress.
        /// </summary>
        private void PnlScroll_MouseLeave(object sender, EventArgs e)
        {
            StartTimer();
            isMouseDown = false;
            isMouseOnScrollBar = false;
            pnlScroll.BackColor = Color.FromArgb(255, 228, 228, 228);
            this.Invalidate();
        }

        private void PnlScroll_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point point = new Point(pnlScroll.Location.X, e.Y);
                oldPosition = point;
                clickPosition = e.Location;
                isMouseDown = true;
            }
        }

        /// <summary>
        /// The new top is the pointer's Y within the thumb plus the current top minus the press
        /// offset, clamped to the travel. With a 198 track and 54 thumb the travel is 144, so a top
        /// of 72 gives Percentage 0.5.
        /// </summary>
        private void PnlScroll_MouseMove(object sender, MouseEventArgs e)
        {
            if (isMouseDown)
            {
                int newX = oldPosition.X;
                int newY = e.Location.Y + pnlScroll.Top - clickPosition.Y;

                if (newY < 0)
                {
                    newY = 0;
                }

                if (newY > pnlScrollBar.Height - pnlScroll.Height)
                {
                    newY = pnlScrollBar.Height - pnlScroll.Height;
                }

                pnlScroll.Location = new Point(newX, newY);

                MenuScroolEventArgs args = new MenuScroolEventArgs((double)pnlScroll.Location.Y / (pnlScrollBar.Height - pnlScroll.Height));
                ShowScrollBar();
                OnMenuScroll(args);
            }
        }

        private void PnlScroll_MouseUp(object sender, MouseEventArgs e)
        {
            isMouseDown = false;
        }

        /// <summary>
        /// The fraction is not clamped, so 0 to 1 keeps the thumb in the track; 0.5 with a travel
        /// of 144 sets the top to 72, and the cast truncates any fraction of a pixel.
        /// </summary>
        public void SetPercentage(double percentage)
        {
            pnlScroll.Location = new Point(pnlScroll.Location.X, (int)(percentage * (pnlScrollBar.Height - pnlScroll.Height)));
        }

        public void ShowScrollBar()
        {
            if (!isMouseOnScrollBar)
            {
                this.Visible = true;
                StartTimer();
            }
        }

        private void StartTimer()
        {
            if (showTimer != null)
            {
                showTimer.Stop();
                showTimer.Dispose();
            }
            showTimer = new System.Timers.Timer(1000);
            showTimer.Elapsed += ShowTimer_Elapsed;
            showTimer.Enabled = true;
        }

        private void StopTimer()
        {
            if (showTimer != null)
            {
                showTimer.Stop();
                showTimer.Dispose();
            }
        }

        /// <summary>
        /// With no SynchronizingObject set, Elapsed is raised on a thread-pool thread, so the hide
        /// is passed to InvokeIfRequiredWithBegin instead of being done directly.
        /// </summary>
        private void ShowTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.InvokeIfRequiredWithBegin((unused) =>
            {
                this.Visible = false;
                StopTimer();
            });
        }

        /// <summary>
        /// The thumb's width is kept; a new height changes the travel that later fractions are
        /// measured against.
        /// </summary>
        public void SetScrollHeight(int height)
        {
            pnlScroll.Size = new Size(pnlScroll.Size.Width, height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The hide timer is stopped with the control, so it fires on no disposed control.
            if (disposing)
            {
                StopTimer();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlScroll = new System.Windows.Forms.Panel();
            this.pnlScrollBar = new System.Windows.Forms.Panel();
            this.pnlScrollBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlScroll
            // 
            this.pnlScroll.Location = new System.Drawing.Point(4, 4);
            this.pnlScroll.Margin = new System.Windows.Forms.Padding(0);
            this.pnlScroll.Name = "pnlScroll";
            this.pnlScroll.Size = new System.Drawing.Size(12, 30);
            this.pnlScroll.TabIndex = 0;
            this.pnlScroll.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PnlScroll_MouseDown);
            this.pnlScroll.MouseEnter += new System.EventHandler(this.PnlScroll_MouseEnter);
            this.pnlScroll.MouseLeave += new System.EventHandler(this.PnlScroll_MouseLeave);
            this.pnlScroll.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PnlScroll_MouseMove);
            this.pnlScroll.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PnlScroll_MouseUp);
            // 
            // pnlScrollBar
            // 
            this.pnlScrollBar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlScrollBar.Controls.Add(this.pnlScroll);
            this.pnlScrollBar.Location = new System.Drawing.Point(0, 0);
            this.pnlScrollBar.Margin = new System.Windows.Forms.Padding(0);
            this.pnlScrollBar.Name = "pnlScrollBar";
            this.pnlScrollBar.Size = new System.Drawing.Size(20, 200);
            this.pnlScrollBar.TabIndex = 0;
            this.pnlScrollBar.MouseEnter += new System.EventHandler(this.PnlScrollBar_MouseEnter);
            this.pnlScrollBar.MouseLeave += new System.EventHandler(this.PnlScrollBar_MouseLeave);
            // 
            // CustomScrollBar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlScrollBar);
            this.Name = "CustomScrollBar";
            this.Size = new System.Drawing.Size(20, 200);
            this.pnlScrollBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }

    #region CustomScrollbarEvents
    /// <summary>
    /// Carries the thumb's top as a fraction of its travel, 0 at the top and 1 at the bottom.
    /// </summary>
    public class MenuScroolEventArgs : EventArgs
    {
        private readonly double percentage;

        public MenuScroolEventArgs(double percentage)
        {
            this.percentage = percentage;
        }

        public double Percentage
        {
            get { return percentage; }
        }
    }
    #endregion CustomScrollbarEvents
}
