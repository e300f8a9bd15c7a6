using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.Controls
{
    /// <summary>
    /// Helpers that paint a control into a bitmap, host it on a shown, borderless form, and raise
    /// its input events as Windows Forms does.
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

        /// <summary>
        /// Calls the control's protected handler, such as OnMouseDown, which raises its event.
        /// </summary>
        public static void Raise(Control control, string handler, EventArgs args)
        {
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { args.GetType() }, null).Invoke(control, new object[] { args });
        }

        /// <summary>
        /// Handles the form's messages until the condition holds or three seconds have passed.
        /// </summary>
        public static bool Until(Func<bool> condition)
        {
            DateTime start = DateTime.Now;
            while (!condition() && DateTime.Now - start < TimeSpan.FromSeconds(3))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }

        public static MouseEventArgs Left(int x, int y)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        }

        public static bool Same(Color expected, Color actual)
        {
            return expected.ToArgb() == actual.ToArgb();
        }
    }
}
