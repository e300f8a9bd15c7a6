using System;
using System.Windows.Forms;

namespace CustomControlsNameSpace
{
    /// <summary>
    /// Borderless dialog behind CustomMessageBox.Show: a title bar, the icon, the wrapping text and
    /// the four buttons that Show sizes, places, captions and hides. Each button ends the dialog with
    /// its DialogResult.
    /// </summary>
    public class MessageForm : Form
    {
        private CustomTitleBar titleBar;
        internal PictureBox picImage;
        internal Label lblText;
        internal CustomButton bttOk;
        internal CustomButton bttYes;
        internal CustomButton bttNo;
        internal CustomButton bttCancel;

        /// <summary>
        /// With closeButton false the bar shows no button, and Show closes the dialog when it loses
        /// activation.
        /// </summary>
        public MessageForm(string title, bool closeButton)
        {
            InitializeComponent();
            titleBar = new CustomTitleBar(Width, title, closeButton ? CustomTitleBar.VisibleButtons.Close : CustomTitleBar.VisibleButtons.None);
            Controls.Add(titleBar);
            Activated += (sender, e) => titleBar.FormActivated();
            Deactivate += (sender, e) => titleBar.FormDeactivate();
        }

        /// <summary>
        /// Show sets a height of 200 while its buttons reach y 210: AutoSize grows the dialog to its
        /// controls, and Padding keeps a margin under them. The text starts right of the icon
        /// through its left padding.
        /// </summary>
        private void InitializeComponent()
        {
            this.picImage = new System.Windows.Forms.PictureBox();
            this.lblText = new System.Windows.Forms.Label();
            this.bttOk = new CustomControlsNameSpace.CustomButton();
            this.bttYes = new CustomControlsNameSpace.CustomButton();
            this.bttNo = new CustomControlsNameSpace.CustomButton();
            this.bttCancel = new CustomControlsNameSpace.CustomButton();
            ((System.ComponentModel.ISupportInitialize)(this.picImage)).BeginInit();
            this.SuspendLayout();
            // 
            // picImage
            // 
            this.picImage.Location = new System.Drawing.Point(10, 49);
            this.picImage.Name = "picImage";
            this.picImage.Size = new System.Drawing.Size(32, 32);
            this.picImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picImage.TabStop = false;
            // 
            // lblText
            // 
            this.lblText.Location = new System.Drawing.Point(10, 45);
            this.lblText.Name = "lblText";
            this.lblText.Padding = new System.Windows.Forms.Padding(42, 4, 0, 0);
            this.lblText.Size = new System.Drawing.Size(380, 115);
            // 
            // bttOk
            // 
            this.bttOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bttOk.Location = new System.Drawing.Point(280, 160);
            this.bttOk.Name = "bttOk";
            this.bttOk.Size = new System.Drawing.Size(100, 50);
            this.bttOk.TabIndex = 0;
            // 
            // bttYes
            // 
            this.bttYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.bttYes.Location = new System.Drawing.Point(40, 160);
            this.bttYes.Name = "bttYes";
            this.bttYes.Size = new System.Drawing.Size(100, 50);
            this.bttYes.TabIndex = 1;
            // 
            // bttNo
            // 
            this.bttNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.bttNo.Location = new System.Drawing.Point(160, 160);
            this.bttNo.Name = "bttNo";
            this.bttNo.Size = new System.Drawing.Size(100, 50);
            this.bttNo.TabIndex = 2;
            // 
            // bttCancel
            // 
            this.bttCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttCancel.Location = new System.Drawing.Point(280, 160);
            this.bttCancel.Name = "bttCancel";
            this.bttCancel.Size = new System.Drawing.Size(100, 50);
            this.bttCancel.TabIndex = 3;
            // 
            // MessageForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(400, 200);
            this.Controls.Add(this.picImage);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.bttOk);
            this.Controls.Add(this.bttYes);
            this.Controls.Add(this.bttNo);
            this.Controls.Add(this.bttCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MessageForm";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 20);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.picImage)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
