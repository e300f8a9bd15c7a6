using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CustomControlsNameSpace;
using Xunit;

namespace Tests.Controls
{
    public class MenuButtonContainerTests
    {
        [Fact]
        public void ImageSizeAndLeftMarginKeepThePictureRightOfTheMargin()
        {
            // By default a 30x45 picture at x 20 in a 50x45 control.
            CustomMenuButtonContainer container = new CustomMenuButtonContainer();
            container.ImageSize = new Size(40, 60);
            Assert.Equal(new Size(60, 60), container.Size);
            Assert.Equal(new Rectangle(20, 0, 40, 60), container.Box.Bounds);
            container.LeftMargin = 10;
            Assert.Equal(50, container.Width);
            Assert.Equal(new Point(10, 0), container.Box.Location);
            Assert.Equal(10, container.LeftMargin);
        }

        [Fact]
        public void PictureEventsAndMarginPressesComeFromTheContainer()
        {
            CustomMenuButtonContainer container = new CustomMenuButtonContainer();
            List<string> raised = new List<string>();
            container.ButtonMouseEnter += (sender, e) => raised.Add("enter " + (sender == container));
            container.ButtonMouseMove += (sender, e) => raised.Add("move " + (sender == container));
            container.ButtonMouseLeave += (sender, e) => raised.Add("leave " + (sender == container));
            container.ButtonMouseDown += (sender, e) => raised.Add("down " + (sender == container));
            container.ButtonContainerMouseDown += (sender, e) => raised.Add("margin down " + (sender == container));

            Draw.Raise(container.Box, "OnMouseEnter", EventArgs.Empty);
            Draw.Raise(container.Box, "OnMouseMove", Draw.Left(5, 5));
            Draw.Raise(container.Box, "OnMouseDown", Draw.Left(5, 5));
            Draw.Raise(container.Box, "OnMouseLeave", EventArgs.Empty);
            Draw.Raise(container, "OnMouseDown", Draw.Left(5, 5));

            Assert.Equal(new[] { "enter True", "move True", "down True", "leave True", "margin down True" }, raised);
        }
    }
}
