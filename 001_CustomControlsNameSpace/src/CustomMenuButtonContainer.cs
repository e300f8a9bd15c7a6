using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CustomControlsNameSpace
{
    /// <summary>
    /// User control holding one picture box to the right of a left margin. It forwards the picture
    /// box's mouse events as the ButtonMouse* events.
    /// </summary>
    public class CustomMenuButtonContainer : UserControl
    {
        #region Event Delegates
        /// <summary>
        /// Delegate for the MouseDown event over the container
        /// Raised when the mouse button is pressed over the container
        /// </summary>
        public delegate void ButtonContainerMouseDownEventHandler(object sender, MouseEventArgs e);
        /// <summary>
        /// Delegate for the ButtonMouseDown event
        /// Raised when the mouse button is pressed over the button picture
        /// </summary>
        public delegate void ButtonMouseDownEventHandler(object sender, MouseEventArgs e);

        /// <summary>
        /// Delegate for the ButtonMouseEnter event
        /// Raised when the mouse enters the button picture
        /// </summary>
        public delegate void ButtonMouseEnterEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Delegate for the ButtonMouseLeave event
        /// Raised when the mouse leaves the button picture
        /// </summary>
        public delegate void ButtonMouseLeaveEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Delegate for the ButtonMouseMove event
        /// Raised when the mouse moves over the button picture
        /// </summary>
        public delegate void ButtonMouseMoveEventHandler(object sender, MouseEventArgs e);
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pbButton;

        // OnButtonContainerMouseDown ///////////////////////////////////////////////////////////////
        /// <summary>
        /// Event fired when the MouseDown event fires over the control
        /// </summary>
        public event EventHandler ButtonContainerMouseDown;

        /// <summary>
        /// Raise the ButtonContainerMouseDown event
        /// </summary>
        /// <param name="e">The MouseEventArgs</param>
        protected virtual void OnButtonContainerMouseDown(MouseEventArgs e)
        {
            ButtonContainerMouseDown?.Invoke(this, e);
        }
        // End of OnButtonContainerMouseDown ////////////////////////////////////////////////////////

        // OnButtonMouseDown ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Event fired when the MouseDown event fires over the button control
        /// </summary>
        public event EventHandler ButtonMouseDown;

        /// <summary>
        /// Raise the ButtonMouseDown event
        /// </summary>
        /// <param name="e">The MouseEventArgs</param>
        protected virtual void OnButtonMouseDown(MouseEventArgs e)
        {
            // The sender is the container, not the PictureBox.
            ButtonMouseDown?.Invoke(this, e);
        }
        // End of OnButtonMouseDown /////////////////////////////////////////////////////////////////

        // OnButtonMouseEnter ///////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Event fired when the MouseEnter event fires over the control
        /// </summary>
        public event EventHandler ButtonMouseEnter;

        /// <summary>
        /// Raise the ButtonMouseEnter event
        /// </summary>
        protected virtual void OnButtonMouseEnter(EventArgs e)
        {
            ButtonMouseEnter?.Invoke(this, e);
        }
        // End of OnButtonMouseEnter ////////////////////////////////////////////////////////////////

        // OnButtonMouseMove ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Event fired when the MouseMove event fires over the control
        /// </summary>
        public event EventHandler ButtonMouseMove;

        /// <summary>
        /// Raise the ButtonMouseMove event
        /// </summary>
        /// <param name="e">The MouseEventArgs object</param>
        protected virtual void OnButtonMouseMove(MouseEventArgs e)
        {
            ButtonMouseMove?.Invoke(this, e);
        }
        // End of OnButtonMouseMove /////////////////////////////////////////////////////////////////

        // OnButtonMouseLeave ///////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Event fired when the MouseLeave event fires over the control
        /// </summary>
        public event EventHandler ButtonMouseLeave;

        /// <summary>
        /// Raise the ButtonMouseLeave event
        /// </summary>
        protected virtual void OnButtonMouseLeave(EventArgs e)
        {
            ButtonMouseLeave?.Invoke(this, e);
        }
        // End of OnButtonMouseLeave ////////////////////////////////////////////////////////////////

        // Constructor //////////////////////////////////////////////////////////////////////////////
        public CustomMenuButtonContainer()
        {
            InitializeComponent();


            // The picture box takes mouse input over its own area, so this only fires for presses
            // in the uncovered left margin.
            this.MouseDown += new MouseEventHandler(CustomMenuButtonContainer_MouseDown);

            // All forwarded picture events carry this container as sender.
            pbButton.MouseDown += new MouseEventHandler(PbButton_MouseDown);
            pbButton.MouseEnter += new EventHandler(PbButton_MouseEnter);
            pbButton.MouseMove += new MouseEventHandler(PbButton_MouseMove);
            pbButton.MouseLeave += new EventHandler(PbButton_MouseLeave);
        }
        // End of Constructor ///////////////////////////////////////////////////////////////////////
        
        // CustomMenuButtonContainer_MouseDown //////////////////////////////////////////////////////
        /// <summary>
        /// Rebroadcast the MouseDown event over the control container
        /// </summary>
        private void CustomMenuButtonContainer_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnButtonContainerMouseDown(e);
        }
        // End of CustomMenuButtonContainer_MouseDown ///////////////////////////////////////////////
        
        // PbButton_MouseDown ///////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Rebroadcast the Picture MouseDown event
        /// </summary>
        private void PbButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnButtonMouseDown(e);
        }
        // End of PbButton_MouseDown ////////////////////////////////////////////////////////////////

        // PbButton_MouseEnter //////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Rebroadcast the PictureBox MouseEnter event
        /// </summary>
        private void PbButton_MouseEnter(object sender, EventArgs e)
        {
            this.OnButtonMouseEnter(e);
        }
        // End of PbButton_MouseEnter ///////////////////////////////////////////////////////////////
        
        // PbButton_MouseMove ///////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Rebroadcast the Picture MouseMove event
        /// </summary>
        private void PbButton_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnButtonMouseMove(e);
        }
        // End of PbButton_MouseMove ////////////////////////////////////////////////////////////////

        // PbButton_MouseLeave //////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Rebroadcast the Picture MouseLeave event
        /// </summary>
        private void PbButton_MouseLeave(object sender, EventArgs e)
        {
            this.OnButtonMouseLeave(e);
        }
        // End of PbButton_MouseLeave ///////////////////////////////////////////////////////////////

        #region Publics

        public Size ImageSize
        {
            get
            {
                return pbButton.Size;
            }

            set
            {
                // Keeps the current margin. With a 50-wide control and a 30x45 picture, the margin
                // is 20; a new 40x60 size gives a 60x60 control with the picture at x=20.
                Int32 leftMargin = this.Size.Width - pbButton.Size.Width;
                this.Size = new Size(value.Width + leftMargin, value.Height);
                // Size and location are set after the container resize. The Top|Bottom anchor
                // stretches the picture and shifts it horizontally by half of any width change,
                // and these lines override that.
                pbButton.Size = value;
                pbButton.Location = new Point(leftMargin, 0);
            }
        }

        public Int32 LeftMargin
        {
            get
            {
                // Derived from the widths, not stored. Resizing the picture directly through Box
                // changes it.
                return this.Width - pbButton.Width; 
            }

            set
            {
                // Same order as ImageSize: widen first, then place the picture, because the anchor
                // moves it when the width changes. For example, a 30-wide picture with value 20
                // gives width 50.
                this.Width = (pbButton.Width + value);
                pbButton.Location = new Point(value, 0);
            }
        }


        public Image Image
        {
            get
            {
                return pbButton.Image;
            }

            set
            {
                pbButton.Image = value;
            }
        }

        /// <summary>
        /// Hides Control.Tag and stores the value on the picture box. Code reading Tag through a
        /// Control reference sees the container's own Tag instead.
        /// </summary>
        public Object Tag
        {
            get
            {
                return pbButton.Tag; 
            }

            set
            {
                pbButton.Tag = value;
            }
        }

        /// <summary>
        /// Gives direct access to the inner picture box. Changing its size or location bypasses
        /// ImageSize and alters LeftMargin.
        /// </summary>
        public PictureBox Box
        {
            get
            {
                return pbButton;
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The picture box is disposed by base.Dispose because it is in Controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Default layout: a 30x45 picture at x=20 in a 50x45 control, so the margin starts at 20.
        /// AutoScaleMode.None keeps these sizes in pixels at any DPI.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbButton = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbButton)).BeginInit();
            this.SuspendLayout();
            // 
            // pbButton
            // 
            this.pbButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.pbButton.BackColor = System.Drawing.Color.Transparent;
            this.pbButton.Location = new System.Drawing.Point(20, 0);
            this.pbButton.Margin = new System.Windows.Forms.Padding(0);
            this.pbButton.Name = "pbButton";
            this.pbButton.Size = new System.Drawing.Size(30, 45);
            this.pbButton.TabIndex = 0;
            this.pbButton.TabStop = false;
            // 
            // CustomMenuButtonContainer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pbButton);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CustomMenuButtonContainer";
            this.Size = new System.Drawing.Size(50, 45);
            ((System.ComponentModel.ISupportInitialize)(this.pbButton)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
