/*
 * Shows a full-screen instruction image and, after the first click, steps through eight tutorial
 * images once a second before closing itself. A stretched PictureBox fills the form; its Click
 * handler starts the timer, and each tmr_Tick advances countTutorNr and swaps the image. A click
 * after the first tick, or the tenth tick, disposes the form, and Dispose also releases the nine
 * images.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TowersOfHanoi
{
    public class frmInstructions : Form
    {
        private IContainer components = null;
        PictureBox pctBG = new PictureBox();
        Image instr = Properties.Resources.instruction;
        Image afb1 = Properties.Resources.tutor1;
        Image afb2 = Properties.Resources.tutor2;
        Image afb3 = Properties.Resources.tutor3; 
        Image afb4 = Properties.Resources.tutor4;
        Image afb5 = Properties.Resources.tutor5;
        Image afb6 = Properties.Resources.tutor6;
        Image afb7 = Properties.Resources.tutor7; 
        Image afb8 = Properties.Resources.tutor8;
 
        /// <summary>
        /// Stays 0 until the first tick; pctBG_Click uses it to tell whether the slideshow has
        /// started.
        /// </summary>
        int countTutorNr = 0;

        private System.Windows.Forms.Timer tmr;

        public frmInstructions()
        {
            InitializeComponent();
            pctBG.Dock = DockStyle.Fill;
            pctBG.Image = instr;
            pctBG.Width = this.Width;
            pctBG.Height = this.Height;
            pctBG.SizeMode = PictureBoxSizeMode.StretchImage;
            this.WindowState = FormWindowState.Maximized;
            this.Menu = null;
            this.Text = string.Empty;
            this.ControlBox = false;
            this.Controls.Add(pctBG);
            

            pctBG.Click += new EventHandler(pctBG_Click);
        }


        void pctBG_Click(object sender, EventArgs e)
        {
            if (countTutorNr == 0)
            {
                // A click between enabling the timer and its first tick still finds countTutorNr
                // at 0 and only enables the timer again.
                tmr.Enabled = true;
            }
            else
            {
                this.Dispose();
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (disposing)
            {
                // The images are released only after base.Dispose has disposed the PictureBox that
                // displays one of them.
                foreach (Image afb in new Image[] { instr, afb1, afb2, afb3, afb4, afb5, afb6, afb7, afb8 }) afb.Dispose();
            }
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tmr = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // tmr
            // 
            this.tmr.Interval = 1000;
            this.tmr.Tick += new System.EventHandler(this.tmr_Tick);
            // 
            // frmInstructions
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Name = "frmInstructions";
            this.Text = "frmInstructions";
            this.ResumeLayout(false);

        }

        private void tmr_Tick(object sender, EventArgs e)
        {
            countTutorNr = countTutorNr + 1;
            switch (countTutorNr)
            {
                case 1:
                    pctBG.Image = afb1;
                    break;
                    

                case 2:
                    pctBG.Image = afb2;
                    break;

                case 3:
                    pctBG.Image = afb3;
                    break;

                case 4:
                    pctBG.Image = afb4;
                    break;

                case 5:
                    pctBG.Image = afb5;
                    break;

                case 6:
                    pctBG.Image = afb6;
                    break;

                case 7:
                    pctBG.Image = afb7;
                    break;

                case 8:
                    pctBG.Image = afb8;
                    break;

                // There is no case 9, so the ninth tick leaves afb8 showing for about two seconds
                // before the tenth tick closes the form.
                case 10:
                    this.Dispose();
                    break;
 
            }

        }

    }
}
