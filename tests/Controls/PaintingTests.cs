/*
 * Hosts each custom control on a form with Draw.Host, renders it into a bitmap with Draw.Paint and
 * samples pixels to check fills, outlines, text and rounded corners. Colours are compared with
 * Draw.Same rather than by equality. The corner pixel at 0, 0 is the probe for rounding: it must
 * not carry the fill or outline colour, while mid-edge and centre pixels must.
 */
using System;
using System.Drawing;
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
                // The pixel at 3, 12 lies in the left column, halfway down the 24 high box. It is
                // white with no mouse over, and setting OnMouseOver greys it to 228, 228, 228.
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
                // Blue is set on the form so that pixels outside the rounded shape differ from the
                // red fill.
                form.BackColor = Color.Blue;
                Bitmap bitmap = Draw.Paint(label);
                Assert.True(Draw.Same(Color.Red, bitmap.GetPixel(30, 15)));
                // The pixel at 30, 1 is on the top edge at mid-width, so it is inside the shape
                // even one pixel from the border, while 0, 0 is cut away by the 10 radius.
                Assert.True(Draw.Same(Color.Red, bitmap.GetPixel(30, 1)));
                Assert.False(Draw.Same(Color.Red, bitmap.GetPixel(0, 0)));
            }
        }

        [Fact]
        public void ButtonIsClippedToRoundedCorners()
        {
            CustomButton button = new CustomButton { Size = new Size(100, 40), Text = "OK" };
            using (Form form = Draw.Host(button))
            {
                Draw.Paint(button);
                // The opposite corners 0, 0 and 99, 39 fall outside the region, while the top
                // mid-point and 3, 3 fall inside, so the rounding leaves a point three pixels in
                // from the corner.
                Assert.False(button.Region.IsVisible(0, 0));
                Assert.False(button.Region.IsVisible(99, 39));
                Assert.True(button.Region.IsVisible(50, 0));
                Assert.True(button.Region.IsVisible(3, 3));
            }
        }

        [Theory]
        [InlineData(typeof(CustomLabel))]
        [InlineData(typeof(CustomLinkLabel))]
        [InlineData(typeof(CustomCheckBox))]
        [InlineData(typeof(CustomRadioButton))]
        [InlineData(typeof(CustomTextBox))]
        [InlineData(typeof(CustomComboBox))]
        [InlineData(typeof(CustomRichTextBox))]
        public void TextControlDrawsItsText(Type type)
        {
            // Each listed type needs a public parameterless constructor for
            // Activator.CreateInstance.
            Control control = (Control)Activator.CreateInstance(type);
            control.Size = new Size(160, 24);
            control.Text = "Hint text";
            control.ForeColor = Color.Black;
            control.BackColor = Color.White;
            using (Form form = Draw.Host(control))
            {
                Bitmap bitmap = Draw.Paint(control);
                int dark = 0;
                // Counts pixels with brightness below 0.5 in columns 20 to 99 over the full
                // height. Black text on white gives many such pixels and an empty white control
                // gives none, so more than 10 means text was drawn.
                for (int x = 20; x < 100; x++)
                    for (int y = 0; y < bitmap.Height; y++)
                        if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
                            dark++;
                // The count is in the message, so a failure shows how close a control came.
                Assert.True(dark > 10, type.Name + " drew " + dark + " dark pixels");
            }
        }

        [Fact]
        public void GroupBoxDrawsARoundedGreyOutline()
        {
            CustomGroupBox box = new CustomGroupBox { Size = new Size(120, 80), Text = "Group" };
            using (Form form = Draw.Host(box))
            {
                form.BackColor = Color.White;
                Bitmap bitmap = Draw.Paint(box);
                // The pixel at 0, 40 on the left edge and the one at 60, 79 on the bottom edge
                // must both be the 217 grey outline, while the corner at 0, 0 stays the white of
                // the form.
                Assert.True(Draw.Same(Color.FromArgb(217, 217, 217), bitmap.GetPixel(0, 40)));
                Assert.True(Draw.Same(Color.FromArgb(217, 217, 217), bitmap.GetPixel(60, 79)));
                Assert.True(Draw.Same(Color.White, bitmap.GetPixel(0, 0)));
            }
        }

        [Fact]
        public void PanelOutlinesOnlyItsShownSides()
        {
            // The left side is the only hidden one. Top, right and bottom mid-points are sampled
            // for red, and the left mid-point for the white back colour.
            CustomPanel panel = new CustomPanel { Size = new Size(80, 50), Color = Color.Red, LeftBorder = false, BackColor = Color.White };
            using (Form form = Draw.Host(panel))
            {
                Bitmap bitmap = Draw.Paint(panel);
                Assert.True(Draw.Same(Color.Red, bitmap.GetPixel(40, 0)));
                Assert.True(Draw.Same(Color.Red, bitmap.GetPixel(79, 25)));
                Assert.True(Draw.Same(Color.Red, bitmap.GetPixel(40, 49)));
                Assert.True(Draw.Same(Color.White, bitmap.GetPixel(0, 25)));
            }
        }

        [Fact]
        public void RoundPanelsDrawTheirOutlineAndFillInsideRoundedCorners()
        {
            CustomPanelRoundBorders borders = new CustomPanelRoundBorders { Size = new Size(80, 50), Color = Color.Red, BackColor = Color.White };
            // Placed at x 100 so the two 80 wide panels do not overlap on the form.
            CustomPanelRoundCorners corners = new CustomPanelRoundCorners { Location = new Point(100, 0), Size = new Size(80, 50), Color = Color.Red, Radius = 8 };
            using (Form form = Draw.Host(borders, corners))
            {
                form.BackColor = Color.White;
                Bitmap outline = Draw.Paint(borders), fill = Draw.Paint(corners);
                Assert.True(Draw.Same(Color.Red, outline.GetPixel(40, 0)));
                // The border panel paints red only on its outline and leaves its centre white,
                // while the corner panel fills red inside its 8 radius. Neither panel reaches its
                // corner pixel.
                Assert.True(Draw.Same(Color.White, outline.GetPixel(40, 25)));
                Assert.False(Draw.Same(Color.Red, outline.GetPixel(0, 0)));
                Assert.True(Draw.Same(Color.Red, fill.GetPixel(40, 25)));
                Assert.False(Draw.Same(Color.Red, fill.GetPixel(0, 0)));
            }
        }
    }
}
