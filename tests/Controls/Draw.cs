using System.Drawing;
using System.Windows.Forms;

namespace Tests.Controls
{
    /// <summary>
    /// Helpers that paint a control into a bitmap and host it on a shown, borderless form.
    /// </summary>
    internal static class Draw
    {
        public static Bitmap Paint(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
            return bitmap;
        }

        public static Form Host(params Control[] controls)
        {
            Form form = new Form { FormBorderStyle = FormBorderStyle.None, Size = new Size(500, 300) };
            form.Controls.AddRange(controls);
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static bool Same(Color expected, Color actual)
        {
            return expected.ToArgb() == actual.ToArgb();
        }
    }
}
