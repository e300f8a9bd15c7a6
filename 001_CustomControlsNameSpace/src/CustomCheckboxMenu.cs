/*
 * Menu-style check box that paints a 20-pixel strip at its left edge over the base drawing. The
 * strip is light grey while OnMouseOver is true and white otherwise, and holds a check image when
 * Checked. The control never sets OnMouseOver itself, so other code must set it and invalidate the
 * control for the change to show.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CustomControlsNameSpace.Properties;

namespace CustomControlsNameSpace
{
    public class CustomCheckBoxMenu : CheckBox
    {
        public bool OnMouseOver = false;

        public CustomCheckBoxMenu()
        {
            this.Appearance = Appearance.Normal;
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 0;
            this.AutoSize = false;
        }

        protected override void OnPaint(PaintEventArgs paintEventArgs)
        {
            base.OnPaint(paintEventArgs);

            Rectangle bkgrectangle = new Rectangle(0, 0, 20, ClientRectangle.Height);

            if (OnMouseOver == true)
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, 228, 228, 228)))
                {
                    paintEventArgs.Graphics.FillRectangle(brush, bkgrectangle);
                }

                if (Checked == true)
                {
                    Int32 point_x = 7;
                    // Centres the image vertically using Resources.check's height, 7 px from the
                    // left; a 30 px tall control with a 12 px image gives y = 9.
                    Int32 point_y = (this.ClientRectangle.Height - Resources.check.Height) / 2;
                    paintEventArgs.Graphics.DrawImage(Resources.check_selected, new Point(point_x, point_y));
                }
            }
            else
            {
                paintEventArgs.Graphics.FillRectangle(Brushes.White, bkgrectangle);

                if (Checked == true)
                {
                    Int32 point_x = 7;
                    Int32 point_y = (this.ClientRectangle.Height - Resources.check.Height) / 2;
                    paintEventArgs.Graphics.DrawImage(Resources.check, new Point(point_x, point_y));
                }
            }
        }
    }
}
