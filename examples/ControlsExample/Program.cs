using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CustomControlsNameSpace;

namespace ControlsExample
{
    /// <summary>
    /// A borderless window hosting each control of the library as a caller would.
    /// </summary>
    public class MainForm : Form
    {
        private readonly CustomTitleBar titleBar;
        private readonly CustomLabel status = new CustomLabel { Location = new Point(20, 410), Size = new Size(560, 20), Text = "Ready" };

        public MainForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.White;
            ClientSize = new Size(600, 440);
            StartPosition = FormStartPosition.CenterScreen;

            titleBar = new CustomTitleBar(ClientSize.Width, "Controls example", CustomTitleBar.VisibleButtons.MinimizeMaximizeClose);
            Activated += (sender, e) => titleBar.FormActivated();
            Deactivate += (sender, e) => titleBar.FormDeactivate();

            CustomPanel panel = new CustomPanel { Location = new Point(20, 50), Size = new Size(260, 230) };
            panel.Controls.Add(new CustomLabel { Location = new Point(10, 10), Size = new Size(200, 20), Text = "CustomLabel" });
            panel.Controls.Add(new CustomLinkLabel { Location = new Point(10, 35), Size = new Size(200, 20), Text = "CustomLinkLabel" });
            panel.Controls.Add(new CustomCheckBox { Location = new Point(10, 60), Size = new Size(200, 20), Text = "CustomCheckBox" });
            panel.Controls.Add(new CustomRadioButton { Location = new Point(10, 85), Size = new Size(200, 20), Text = "CustomRadioButton", Checked = true });
            CustomComboBox comboBox = new CustomComboBox { Location = new Point(10, 110), Size = new Size(200, 20) };
            comboBox.Items.AddRange(new object[] { "CustomComboBox", "Second item" });
            comboBox.SelectedIndex = 0;
            panel.Controls.Add(comboBox);
            panel.Controls.Add(new CustomTextBox { Location = new Point(10, 140), Size = new Size(200, 20), Text = "CustomTextBox" });
            panel.Controls.Add(new CustomTextBoxNoCaret { Location = new Point(10, 165), Size = new Size(200, 20), Text = "CustomTextBoxNoCaret" });
            panel.Controls.Add(new CustomRichTextBox { Location = new Point(10, 190), Size = new Size(200, 30), Text = "CustomRichTextBox" });

            // The scroll bar shows while the pointer moves over the panel and reports where its thumb is dragged.
            CustomScrollBar scrollBar = new CustomScrollBar(12, 210) { Location = new Point(240, 10) };
            scrollBar.MenuScroll += (sender, e) => status.Text = $"Scrolled to {((MenuScroolEventArgs)e).Percentage:P0}";
            panel.Controls.Add(scrollBar);
            panel.MouseMove += (sender, e) => scrollBar.ShowScrollBar();

            CustomGroupBox groupBox = new CustomGroupBox { Location = new Point(300, 50), Size = new Size(280, 110), Text = "CustomGroupBox" };
            CustomCheckBoxMenu checkBoxMenu = new CustomCheckBoxMenu { Location = new Point(10, 15), Size = new Size(200, 24), Text = "CustomCheckBoxMenu", Checked = true };
            checkBoxMenu.MouseEnter += (sender, e) => { checkBoxMenu.OnMouseOver = true; checkBoxMenu.Invalidate(); };
            checkBoxMenu.MouseLeave += (sender, e) => { checkBoxMenu.OnMouseOver = false; checkBoxMenu.Invalidate(); };
            groupBox.Controls.Add(checkBoxMenu);
            groupBox.Controls.Add(new CustomLabelRounded { Location = new Point(10, 50), Size = new Size(120, 40), FillColor = Color.FromArgb(24, 99, 211) });
            CustomMenuButtonContainer menuButton = new CustomMenuButtonContainer { Location = new Point(150, 45), BackColor = Color.LightGray, Image = SystemIcons.Information.ToBitmap() };
            menuButton.ImageSize = new Size(32, 32);
            menuButton.LeftMargin = 10;
            menuButton.ButtonMouseEnter += (sender, e) => menuButton.BackColor = Color.Silver;
            menuButton.ButtonMouseLeave += (sender, e) => menuButton.BackColor = Color.LightGray;
            menuButton.ButtonMouseDown += (sender, e) => status.Text = "Menu button pressed";
            menuButton.ButtonContainerMouseDown += (sender, e) => status.Text = "Menu button margin pressed";
            groupBox.Controls.Add(menuButton);

            CustomPanelRoundBorders roundBorders = new CustomPanelRoundBorders { Location = new Point(300, 180), Size = new Size(130, 100), Color = Color.SteelBlue };
            CustomPanelRoundCorners roundCorners = new CustomPanelRoundCorners { Location = new Point(450, 180), Size = new Size(130, 100), Color = Color.Gainsboro, Radius = 8 };

            CustomButton messageButton = new CustomButton { Location = new Point(20, 300), Size = new Size(200, 50), Text = "Show a message", BackColor = Color.FromArgb(24, 99, 211), ForeColor = Color.White };
            messageButton.Click += (sender, e) =>
            {
                DialogResult result = CustomMessageBox.Show(this, "Do you like these controls?", "Question", CustomMessageBox.eDialogButtons.YesNoCancel, "", "", "Later");
                status.Text = "The message box returned " + result;
            };

            Controls.AddRange(new Control[] { titleBar, panel, groupBox, roundBorders, roundCorners, messageButton, status });
        }

        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            if (ApplicationUtils.CheckAppRunning(Process.GetCurrentProcess().ProcessName))
            {
                CustomMessageBox.Show(null, "The controls example is already running.", "Controls example", CustomMessageBox.eDialogButtons.OK);
                return;
            }
            Application.Run(new MainForm());
        }
    }
}
