/*
 * Shows a full-screen grid of eight clickable level images over a stretched background and starts
 * a game at the level that is clicked. Each image is sized from its resource through clsScaledSize
 * and placed in one of two columns, so the grid keeps its proportions on any screen. Every click
 * handler calls startlevel, which passes the level number and the carried sound setting to a new
 * game form and then closes this one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TowersOfHanoi
{
    public class frmLevelSelect : System.Windows.Forms.Form
    { 
        /// <summary>
        /// Built from the form size once that size is set to the working area. Every width uses "w"
        /// and every height uses "h".
        /// </summary>
        clsScaledSize scaleme;


        private System.Drawing.Image bgimage = global::TowersOfHanoi.Properties.Resources.levelselect;
        private System.Drawing.Image level1  = global::TowersOfHanoi.Properties.Resources.levelselect1;
        private System.Drawing.Image level2  = global::TowersOfHanoi.Properties.Resources.levelselect2;
        private System.Drawing.Image level3  = global::TowersOfHanoi.Properties.Resources.levelselect3;
        private System.Drawing.Image level4  = global::TowersOfHanoi.Properties.Resources.levelselect4;
        private System.Drawing.Image level5  = global::TowersOfHanoi.Properties.Resources.levelselect5;
        private System.Drawing.Image level6  = global::TowersOfHanoi.Properties.Resources.levelselect6;
        private System.Drawing.Image level7  = global::TowersOfHanoi.Properties.Resources.levelselect7;
        private System.Drawing.Image level8  = global::TowersOfHanoi.Properties.Resources.levelselect8;
        /// <summary>
        /// pct1 to pct8 show level1 to level8, and each one starts its matching level when clicked.
        /// </summary>
        private PictureBox pctbg = new PictureBox();
        private PictureBox pct1 = new PictureBox();
        private PictureBox pct2 = new PictureBox();
        private PictureBox pct3 = new PictureBox();
        private PictureBox pct4 = new PictureBox();
        private PictureBox pct5 = new PictureBox();
        private PictureBox pct6 = new PictureBox();
        private PictureBox pct7 = new PictureBox();
        private PictureBox pct8 = new PictureBox();

        
        private System.ComponentModel.IContainer components = null;

        private bool soundEnabled;

        /// <summary>
        /// Set-up follows the same order as the mode screen: InitializeComponent, then the
        /// full-screen size, then the scaler, which needs the final Width and Height.
        /// </summary>
        public frmLevelSelect(bool geluidaanuit)
        {
           
            InitializeComponent();

            soundEnabled = geluidaanuit;

            this.WindowState = FormWindowState.Maximized;
            this.Menu = null;
            this.Text = string.Empty;
            this.ControlBox = false;
            this.Size = Screen.PrimaryScreen.WorkingArea.Size;

            scaleme = new clsScaledSize(this.Width, this.Height);

            // The background fills the whole form and stretches its image to fit. The level images
            // keep their own scaled sizes.
            pctbg.Width     = this.Width;
            pctbg.Height    = this.Height;
            pctbg.Image = bgimage;
            
            pctbg.SizeMode  = PictureBoxSizeMode.StretchImage;

            //1
            pct1.Image  = level1;
            // Levels 1 to 4 form the column at x 217 and levels 5 to 8 the column at x 117, both
            // before scaling. The rows sit at 193, 303, 413 and 523, which are 110 apart, so level
            // 5 is drawn to the left of level 1 on the same row.
            pct1.Width  = scaleme.scaleSize(level1.Width, "w");
            pct1.Height = scaleme.scaleSize(level1.Height, "h");
            pct1.Left   = scaleme.scaleSize(217, "w");
            pct1.Top    = scaleme.scaleSize(193, "h");         
            pct1.SizeMode = PictureBoxSizeMode.StretchImage;


            //2
            pct2.Image = level2;
            pct2.Width = scaleme.scaleSize(level2.Width, "w");
            pct2.Height = scaleme.scaleSize(level2.Height, "h");
            pct2.Left = scaleme.scaleSize(217, "w");
            pct2.Top = scaleme.scaleSize(303, "h");
            pct2.SizeMode = PictureBoxSizeMode.StretchImage;          

            //3
            pct3.Image = level3;
            pct3.Width = scaleme.scaleSize(level3.Width, "w");
            pct3.Height = scaleme.scaleSize(level3.Height, "h");
            pct3.Left = scaleme.scaleSize(217, "w");
            pct3.Top = scaleme.scaleSize(413, "h");
            pct3.SizeMode = PictureBoxSizeMode.StretchImage;          

            //4
            pct4.Image = level4;
            pct4.Width = scaleme.scaleSize(level4.Width, "w");
            pct4.Height = scaleme.scaleSize(level4.Height, "h");
            pct4.Left = scaleme.scaleSize(217, "w");
            pct4.Top = scaleme.scaleSize(523, "h");
            pct4.SizeMode = PictureBoxSizeMode.StretchImage;
            

            //5
            pct5.Image = level5;
            pct5.Width = scaleme.scaleSize(level5.Width, "w");
            pct5.Height = scaleme.scaleSize(level5.Height, "h");
            // The x of 117 puts levels 5 to 8 in the left-hand column, with the same rows as
            // levels 1 to 4.
            pct5.Left = scaleme.scaleSize(117, "w");
            pct5.Top = scaleme.scaleSize(193, "h");
            pct5.SizeMode = PictureBoxSizeMode.StretchImage;
           


            //6
            pct6.Image = level6;
            pct6.Width = scaleme.scaleSize(level6.Width, "w");
            pct6.Height = scaleme.scaleSize(level6.Height, "h");
            pct6.Left = scaleme.scaleSize(117, "w");
            pct6.Top = scaleme.scaleSize(303, "h");
            pct6.SizeMode = PictureBoxSizeMode.StretchImage;
          

            //7
            pct7.Image = level7;
            pct7.Width = scaleme.scaleSize(level7.Width, "w");
            pct7.Height = scaleme.scaleSize(level7.Height, "h");
            pct7.Left = scaleme.scaleSize(117, "w");
            pct7.Top = scaleme.scaleSize(413, "h");
            pct7.SizeMode = PictureBoxSizeMode.StretchImage;
           


            //8             
            pct8.Image = level8;
            pct8.Width = scaleme.scaleSize(level8.Width, "w");
            pct8.Height = scaleme.scaleSize(level8.Height, "h");
            pct8.Left = scaleme.scaleSize(117, "w");
            pct8.Top = scaleme.scaleSize(523, "h");
            pct8.SizeMode = PictureBoxSizeMode.StretchImage;
            


            // toevoegen eventhandlers
            pct1.Click += new System.EventHandler(this.pct1_Click);
            pct2.Click += new System.EventHandler(this.pct2_Click);
            pct3.Click += new System.EventHandler(this.pct3_Click);
            pct4.Click += new System.EventHandler(this.pct4_Click);
            pct5.Click += new System.EventHandler(this.pct5_Click);
            pct6.Click += new System.EventHandler(this.pct6_Click);
            pct7.Click += new System.EventHandler(this.pct7_Click);
            pct8.Click += new System.EventHandler(this.pct8_Click);
            // toevoegen controls aan form
            this.Controls.Add(pct1);
            this.Controls.Add(pct2);
            this.Controls.Add(pct3);
            this.Controls.Add(pct4);
            this.Controls.Add(pct5);
            this.Controls.Add(pct6);
            this.Controls.Add(pct7);
            this.Controls.Add(pct8);
            this.Controls.Add(pctbg);
        }
        /// <summary>
        /// Opens a new game form at the chosen level and then closes this form. soundEnabled is
        /// passed through unchanged.
        /// </summary>
        private void startlevel(int level) 
        {
            frmHanoi gameform = new frmHanoi(soundEnabled, level);
            gameform.Show();
            this.Close();
        }

        private void pct8_Click(object sender, EventArgs e)
        {
            startlevel(8);
        }

        private void pct7_Click(object sender, EventArgs e)
        {
            startlevel(7);
        }

        private void pct6_Click(object sender, EventArgs e)
        {
            startlevel(6);
        }

        private void pct5_Click(object sender, EventArgs e)
        {
            startlevel(5);
        }

        private void pct4_Click(object sender, EventArgs e)
        {
            startlevel(4);
        }

        private void pct3_Click(object sender, EventArgs e)
        {
            startlevel(3);
        }

        private void pct2_Click(object sender, EventArgs e)
        {
            startlevel(2);
        }

        private void pct1_Click(object sender, EventArgs e)
        {
            startlevel(1);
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
        /// AutoScaleMode None leaves all scaling to clsScaledSize. The 240 by 294 client size set
        /// here is replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Name = "frmLevelSelect";
            this.Text = "frmLevelSelect";
            this.ResumeLayout(false);

        }
    }
}
