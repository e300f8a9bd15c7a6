/*
 * Tests CustomTitleBar: its button images as the host form gains and loses activation, where its
 * caption is drawn, and what its minimise, maximise and close buttons do to the host form, both
 * directly on the form and inside a container. The caption's position is measured from a painted
 * bitmap. Clicks are raised by invoking each button's protected OnClick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CustomControlsNameSpace;
using Xunit;

namespace Tests.Controls
{
    public class TitleBarTests
    {
        /// <summary>
        /// The left and right ends of the caption's white pixels, left of the buttons at x 258.
        /// </summary>
        private static int[] CaptionExtent(CustomTitleBar bar)
        {
            Bitmap bitmap = Draw.Paint(bar);
            // left starts at int.MaxValue and right at -1, so with no bright pixel the result
            // fails every range check.
            int left = int.MaxValue, right = -1;
            for (int x = 0; x < 258; x++)
                for (int y = 0; y < bar.Height; y++)
                    if (bitmap.GetPixel(x, y).R > 128)
                    {
                        left = System.Math.Min(left, x);
                        right = System.Math.Max(right, x);
                    }
            return new[] { left, right };
        }

        [Fact]
        public void ButtonsTakeActiveAndInactiveImages()
        {
            CustomTitleBar bar = new CustomTitleBar(400, "Caption", CustomTitleBar.VisibleButtons.MinimizeMaximizeClose);
            using (Form form = Draw.Host(bar))
            {
                PictureBox minimize = (PictureBox)bar.Controls["pbMinimize"];
                Image inactive = minimize.Image;
                // Each button image is 45 by 29 in both states, and activation and deactivation
                // each assign a different Image instance.
                Assert.Equal(new Size(45, 29), inactive.Size);
                bar.FormActivated();
                Assert.NotSame(inactive, minimize.Image);
                Assert.Equal(new Size(45, 29), minimize.Image.Size);
                Image active = minimize.Image;
                bar.FormDeactivate();
                Assert.NotSame(active, minimize.Image);
            }
        }

        [Fact]
        public void ShortCaptionIsCentred()
        {
            CustomTitleBar bar = new CustomTitleBar(400, "Caption", CustomTitleBar.VisibleButtons.MinimizeMaximizeClose);
            using (Form form = Draw.Host(bar))
            {
                int[] extent = CaptionExtent(bar);
                // The caption's midpoint must be within 5 pixels of 200, the centre of the whole
                // 400 wide bar, not the centre of the space left of the buttons.
                Assert.InRange((extent[0] + extent[1]) / 2, 195, 205);
            }
        }

        [Fact]
        public void LongLeftAlignedCaptionIsShortened()
        {
            CustomTitleBar bar = new CustomTitleBar(400, "A caption far too long to fit beside the three buttons of this bar", CustomTitleBar.VisibleButtons.MinimizeMaximizeClose, false);
            using (Form form = Draw.Host(bar))
            {
                int[] extent = CaptionExtent(bar);
                // The left-aligned caption starts between x 39 and 45. Being too long, it is
                // shortened so that its right end stays at or before 250, within 211 pixels of 39.
                Assert.InRange(extent[0], 39, 45);
                Assert.InRange(extent[1], 150, 39 + 211);
            }
        }

        /// <summary>
        /// Raises OnClick on the named button through Draw.Raise, with no real mouse click.
        /// </summary>
        private static void Click(CustomTitleBar bar, string button)
        {
            Draw.Raise(bar.Controls[button], "OnClick", EventArgs.Empty);
        }

        // Mono reports a window that its window manager maximised as Normal: the states are read from
        // a form that is not shown yet, which keeps the state last set.
        [Fact]
        public void ButtonsMinimiseMaximiseAndCloseTheHostForm()
        {
            CustomTitleBar bar = new CustomTitleBar(400, "Caption", CustomTitleBar.VisibleButtons.MinimizeMaximizeClose);
            using (Form form = new Form { Name = "SessionWindow" })
            {
                form.Controls.Add(bar);
                bool closeEvent = false;
                bar.TitleBarCloseEvent += (sender, e) => closeEvent = true;
                Click(bar, "pbMaximize");
                Assert.Equal(FormWindowState.Maximized, form.WindowState);
                Click(bar, "pbMinimize");
                Assert.Equal(FormWindowState.Minimized, form.WindowState);
                // Set back to Normal before Show, so the close check runs on an ordinary visible
                // window.
                form.WindowState = FormWindowState.Normal;
                form.Show();
                Click(bar, "pbClose");
                Assert.True(closeEvent);
                // Draw.Until waits for the form to hide after the close event has been raised.
                Assert.True(Draw.Until(() => !form.Visible));
            }
        }

        [Fact]
        public void InAContainerMinimiseRestoresTheFormWhereItWas()
        {
            CustomTitleBar bar = new CustomTitleBar(400, "Caption", CustomTitleBar.VisibleButtons.MinimizeMaximizeClose);
            Panel container = new Panel { Size = new Size(400, 100) };
            container.Controls.Add(bar);
            // The manual start position puts the form at 30, 40, the location that minimise must
            // later restore.
            using (Form form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(30, 40) })
            {
                form.Controls.Add(container);
                Click(bar, "pbMaximize");
                Assert.Equal(FormWindowState.Maximized, form.WindowState);
                // Moving to 0, 0 after maximising shows that the restore uses the location saved
                // before maximising, not the current one.
                form.Location = new Point(0, 0);
                Click(bar, "pbMinimize");
                // Inside a container, minimise leaves the form Normal rather than Minimized.
                Assert.Equal(FormWindowState.Normal, form.WindowState);
                Assert.Equal(new Point(30, 40), form.Location);
                form.Show();
                Click(bar, "pbClose");
                Assert.True(Draw.Until(() => !form.Visible));
            }
        }
    }
}
