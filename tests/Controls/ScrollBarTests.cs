/*
 * Tests CustomScrollBar: how long it stays shown before hiding itself, and how the thumb's
 * position maps to the percentage it reports by MenuScroll and accepts through SetPercentage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CustomControlsNameSpace;
using Xunit;

namespace Tests.Controls
{
    public class ScrollBarTests
    {
        [Fact]
        public void HidesAboutASecondAfterShowing()
        {
            CustomScrollBar bar = new CustomScrollBar(12, 200);
            using (Form form = Draw.Host(bar))
            {
                // The bar starts hidden and appears only through ShowScrollBar.
                Assert.False(bar.Visible);
                bar.ShowScrollBar();
                Assert.True(bar.Visible);
                DateTime start = DateTime.Now;
                // Draw.Until waits for the bar to hide, and the elapsed time must fall between 0.8
                // and 2 seconds.
                Assert.True(Draw.Until(() => !bar.Visible));
                Assert.InRange((DateTime.Now - start).TotalSeconds, 0.8, 2.0);
            }
        }

        [Fact]
        public void DraggingTheThumbReportsItsPercentageWithinTheTrack()
        {
            // A 12 by 200 bar: a 10 by 198 track and a 10 by 30 thumb, so the thumb travels 168.
            CustomScrollBar bar = new CustomScrollBar(12, 200);
            // Relies on the thumb being the first control of the bar's first control.
            Control thumb = bar.Controls[0].Controls[0];
            List<double> percentages = new List<double>();
            bar.MenuScroll += (sender, e) => percentages.Add(((MenuScroolEventArgs)e).Percentage);

            // The press at y 10 and the move to y 94 shift the thumb by 84, half of its 168
            // travel, so it reports 0.5.
            Draw.Raise(thumb, "OnMouseDown", Draw.Left(5, 10));
            Draw.Raise(thumb, "OnMouseMove", Draw.Left(5, 94));
            Assert.Equal(84, thumb.Top);
            // Moving to y 500 goes past the end, so the thumb stops at the bottom and reports 1.0.
            // The move after mouse up reports nothing.
            Draw.Raise(thumb, "OnMouseMove", Draw.Left(5, 500));
            Draw.Raise(thumb, "OnMouseUp", Draw.Left(5, 500));
            Draw.Raise(thumb, "OnMouseMove", Draw.Left(5, 20));

            Assert.Equal(new[] { 0.5, 1.0 }, percentages);
            bar.SetPercentage(0.25);
            // 0.25 of the 168 travel is 42.
            Assert.Equal(42, thumb.Top);
        }
    }
}
