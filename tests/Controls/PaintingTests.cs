using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CustomControlsNameSpace;
using Xunit;

namespace Tests.Controls
{
    public class PaintingTests
    {
        [Fact]
        public void CheckBoxMenuColumnFollowsMouseOver()
        {
            CustomCheckBoxMenu box = new CustomCheckBoxMenu { Size = new Size(120, 24), Checked = true, Text = "Item", BackColor = Color.Blue };
            using (Form form = Draw.Host(box))
            {
                Assert.True(Draw.Same(Color.White, Draw.Paint(box).GetPixel(3, 12)));
                box.OnMouseOver = true;
                Assert.True(Draw.Same(Color.FromArgb(228, 228, 228), Draw.Paint(box).GetPixel(3, 12)));
            }
        }

        [Fact]
        public void LabelRoundedFillsItsFillColorInsideRoundedCorners()
        {
            CustomLabelRounded label = new CustomLabelRounded { Size = new Size(60, 30), FillColor = Color.Red, Radius = 10 };
            using (Form form = Draw.Host(label))
            {
                form.BackColor = Color.Blue;
                Bitmap bitmap = Draw.Paint(label);
                Assert.True(Draw.Same(Color.Red, bitmap.GetPixel(30, 15)));
                Assert.True(Draw.Same(Color.Red, bitmap.GetPixel(30, 1)));
                Assert.False(Draw.Same(Color.Red, bitmap.GetPixel(0, 0)));
            }
        }

        [Fact]
        public void ScrollBarHidesAboutASecondAfterShowing()
        {
            CustomScrollBar bar = new CustomScrollBar(12, 200);
            using (Form form = Draw.Host(bar))
            {
                Assert.False(bar.Visible);
                bar.ShowScrollBar();
                Assert.True(bar.Visible);
                DateTime start = DateTime.Now;
                while (bar.Visible && DateTime.Now - start < TimeSpan.FromSeconds(3))
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                double elapsed = (DateTime.Now - start).TotalSeconds;
                Assert.False(bar.Visible);
                Assert.InRange(elapsed, 0.8, 2.0);
            }
        }
    }
}
