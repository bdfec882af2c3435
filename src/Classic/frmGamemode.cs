/*
 * Shows a full-screen mode choice with two clickable images over a stretched background: one
 * starts a game straight away and the other opens the level selection. The sound setting passed in
 * is only carried forward to whichever form comes next. Layout is done by hand through
 * clsScaledSize, which is built from the form size after the form has been set to the screen's
 * working area.
 */
using System;

using System.Drawing;

using System.Windows.Forms;

namespace TowersOfHanoi
{
    public class frmGamemode : Form
    {        
        private System.Drawing.Image bgimage = global::TowersOfHanoi.Properties.Resources.selectmode;
        private System.Drawing.Image newgame = global::TowersOfHanoi.Properties.Resources.selectnew;
        private System.Drawing.Image training = global::TowersOfHanoi.Properties.Resources.selecttrain;
         
        private PictureBox pctbg = new PictureBox();
        private PictureBox pctnew = new PictureBox();
        private PictureBox pcttraining = new PictureBox();



        clsScaledSize scaleme;

        private System.ComponentModel.IContainer components = null;

        private bool soundEnabled;
        
        /// <summary>
        /// Order matters here. InitializeComponent runs first, so its 240 by 294 client size is
        /// overwritten, and Size must be set before clsScaledSize is built from Width and Height.
        /// </summary>
        public frmGamemode(bool geluidaanuit)
        {           
            InitializeComponent();

            soundEnabled = geluidaanuit;

            this.WindowState = FormWindowState.Maximized;
            this.Menu = null;
            this.Text = string.Empty;
            this.ControlBox = false;
            this.Size = Screen.PrimaryScreen.WorkingArea.Size;

            scaleme = new clsScaledSize(this.Width, this.Height);

            // The background is sized to the whole form and stretched to fit. The two choice
            // images keep their own scaled sizes.
            pctbg.Width     = this.Width;
            pctbg.Height    = this.Height;
            pctbg.Image = bgimage;
            pctbg.SizeMode  = PictureBoxSizeMode.StretchImage;

            pctnew.Image = newgame;
            pctnew.Width    = scaleme.scaleSize(newgame.Width, "w");
            pctnew.Height   = scaleme.scaleSize(newgame.Height, "h");
            // Both choices share the scaled left edge of 103 and sit at rows 150 and 445 before
            // scaling.
            pctnew.Left     = scaleme.scaleSize(103, "w");
            pctnew.Top      = scaleme.scaleSize(150, "h");
            pctnew.SizeMode = PictureBoxSizeMode.StretchImage;


            pcttraining.Width   = scaleme.scaleSize(training.Width, "w");
            pcttraining.Height  = scaleme.scaleSize(training.Height, "h");
            pcttraining.Image = training;
            pcttraining.Left = scaleme.scaleSize(103, "w");
            pcttraining.Top = scaleme.scaleSize(445, "h");          
            pcttraining.SizeMode = PictureBoxSizeMode.StretchImage;


            // toevoegen eventhandlers
            pctnew.Click += new System.EventHandler(this.pctnew_Click);
            pcttraining.Click += new System.EventHandler(this.pcttraining_Click);
            
            // toevoegen controls aan form
            this.Controls.Add(pctnew);
            // Controls added earlier sit higher in the z-order, so the background is added last to
            // stay behind both choices.
            this.Controls.Add(pcttraining);
           
            this.Controls.Add(pctbg);
        }

        private void pcttraining_Click(object sender, EventArgs e) 
        {
            // Training opens the level selection, which picks a level itself and passes it on.
            frmLevelSelect gameform = new frmLevelSelect(soundEnabled);
            gameform.Show();
            // The next form is shown before this one closes.
            this.Close();
        }

        private void pctnew_Click(object sender, EventArgs e)
        {
            // A new game passes level 0, while frmLevelSelect passes a level from 1 to 8.
            frmHanoi gameform = new frmHanoi(soundEnabled, 0);
            gameform.Show();
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
 
        /// <summary>
        /// AutoScaleMode None stops Windows Forms from rescaling the form and leaves all sizing to
        /// clsScaledSize.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Name = "frmGamemode";
            this.Text = "frmGamemode";
            this.ResumeLayout(false);

        }
    }
}
