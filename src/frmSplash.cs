/*
 * Shows the game title in a small, fixed-size, always-on-top window centered on the screen, and
 * closes itself after 2000 ms. The timer is enabled in InitializeComponent, so the countdown
 * starts when the form is built, but it only ticks while a message loop runs.
 */
using System;
using System.Windows.Forms;

namespace TenXTen
{
    /// <summary>
    /// Shows the game's name above the game window and closes itself after two seconds.
    /// </summary>
    public class frmSplash : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private Label lblTitle;
        private Timer tmrClose;

        public frmSplash()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Also releases the timer, which was created inside the components container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblTitle = new System.Windows.Forms.Label();
            this.tmrClose = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Text = "10x10";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tmrClose
            // 
            this.tmrClose.Enabled = true;
            this.tmrClose.Interval = 2000;
            this.tmrClose.Tick += new System.EventHandler(this.tmrClose_Tick);
            // 
            // frmSplash
            // 
            this.ClientSize = new System.Drawing.Size(160, 80);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "10x10";
            this.TopMost = true;
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Disabling the timer first keeps it from ticking again. Closing a form shown with Show
        /// also disposes it, which is what the tests check for.
        /// </summary>
        private void tmrClose_Tick(object sender, EventArgs e)
        {
            tmrClose.Enabled = false;
            Close();
        }
    }
}
