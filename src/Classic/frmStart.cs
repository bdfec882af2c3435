/*
 * Main menu form showing a stretched background, four image buttons in one row and a sound toggle,
 * all placed from 480x800 reference coordinates through clsScaledSize. The constructor sizes the
 * form to the primary screen's working area and builds the scaler from that size. It then sizes
 * and positions each PictureBox from its image's reference size. Each button's Click handler opens
 * a new form. The sound toggle only flips soundEnabled and its icon, and the flag's current value
 * is handed to frmGamemode when a new game is opened.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace TowersOfHanoi
{
    public class frmStart : Form
    {
        Image bgimage = Properties.Resources.begin;
        Image newgame = Properties.Resources.newgame;
        Image instr = Properties.Resources.instructionmenu;
        Image highscore = Properties.Resources.highscoremenu;
        Image quitgame = Properties.Resources.quit;

        PictureBox pctbg = new PictureBox();
        PictureBox pctnew = new PictureBox();
        PictureBox pctinstr = new PictureBox();
        PictureBox pcthigh = new PictureBox();
        PictureBox pctquit = new PictureBox();

        PictureBox pctSound = new PictureBox();
        /// <summary>
        /// Read only when a new game is opened; the bool is passed by value, so toggling it later
        /// does not reach a game form already shown.
        /// </summary>
        bool soundEnabled = true;

        clsScaledSize scaleme;

        private System.ComponentModel.IContainer components = null;

        public frmStart()
        {
            InitializeComponent();

            this.WindowState = FormWindowState.Maximized;
            this.Menu = null;
            this.Text = string.Empty;
            this.ControlBox = false;
            // Set after the 240x320 client size from InitializeComponent and before scaleme is
            // built, so every scaled value below follows the working area rather than that size.
            this.Size = Screen.PrimaryScreen.WorkingArea.Size;

            scaleme = new clsScaledSize(this.Width, this.Height);

            pctbg.Width = this.Width;
            pctbg.Height = this.Height;
            pctbg.Image = bgimage;
            pctbg.SizeMode = PictureBoxSizeMode.StretchImage;

            pctSound.Image = Properties.Resources.soundon;
            // Sized like the other buttons, from the image's reference pixels.
            pctSound.Width = scaleme.scaleSize(Properties.Resources.soundon.Width, "w");
            pctSound.Height = scaleme.scaleSize(Properties.Resources.soundon.Height, "h");
            pctSound.Left = scaleme.scaleSize(41, "w");
            pctSound.Top = scaleme.scaleSize(683, "h");
            pctSound.SizeMode = PictureBoxSizeMode.StretchImage;

            pctnew.Image = newgame;
            pctnew.Width = scaleme.scaleSize(newgame.Width, "w");
            pctnew.Height = scaleme.scaleSize(newgame.Height, "h");
            // All four buttons share reference top 257 and sit right to left at left 255, 207, 152
            // and 63, so the quit button is leftmost. On a 240-wide screen (ratio 2), left 255
            // becomes 127.
            pctnew.Left = scaleme.scaleSize(255, "w");
            pctnew.Top = scaleme.scaleSize(257, "h");
            pctnew.SizeMode = PictureBoxSizeMode.StretchImage;

            pctinstr.Width = scaleme.scaleSize(instr.Width, "w");
            pctinstr.Height = scaleme.scaleSize(instr.Height, "h");
            pctinstr.Image = instr;
            pctinstr.Left = scaleme.scaleSize(207, "w");
            pctinstr.Top = scaleme.scaleSize(257, "h");
            pctinstr.SizeMode = PictureBoxSizeMode.StretchImage;

            pcthigh.Image = highscore;
            pcthigh.Width = scaleme.scaleSize(highscore.Width, "w");
            pcthigh.Height = scaleme.scaleSize(highscore.Height, "h");
            pcthigh.Left = scaleme.scaleSize(152, "w");
            pcthigh.Top = scaleme.scaleSize(257, "h");
            pcthigh.SizeMode = PictureBoxSizeMode.StretchImage;

            pctquit.Width = scaleme.scaleSize(quitgame.Width, "w");
            pctquit.Height = scaleme.scaleSize(quitgame.Height, "h");
            pctquit.Image = quitgame;
            pctquit.Left = scaleme.scaleSize(63, "w");
            pctquit.Top = scaleme.scaleSize(257, "h");
            pctquit.SizeMode = PictureBoxSizeMode.StretchImage;

            pctquit.Click += new EventHandler(pctquit_Click);
            pctnew.Click += new EventHandler(pctnew_Click);
            pctinstr.Click += new EventHandler(pctinstr_Click);
            pcthigh.Click += new EventHandler(pcthigh_Click);
            pctSound.Click += new EventHandler(pctSound_Click);

            this.Controls.Add(pctSound);
            this.Controls.Add(pcthigh);
            this.Controls.Add(pctinstr);
            this.Controls.Add(pctnew);
            this.Controls.Add(pctquit);
            // Added last so it sits at the back: WinForms draws controls added earlier in front,
            // which keeps the buttons above the background.
            this.Controls.Add(pctbg);

        }

        void pctSound_Click(object sender, EventArgs e)
        {
            
            // Swaps the icon between soundon and soundoff along with the flag.
            if (soundEnabled)
            {
                pctSound.Image = Properties.Resources.soundoff;
                soundEnabled = false;
            }
            else
            {
                soundEnabled = true;
                pctSound.Image = Properties.Resources.soundon;
            }
        }

        void pcthigh_Click(object sender, EventArgs e)
        {
            // Each menu click creates and shows a new form without closing this one, so repeated
            // clicks open several instances.
            frmWallOfFame fame = new frmWallOfFame();
            fame.Show();
        }

        void pctinstr_Click(object sender, EventArgs e)
        {
            frmInstructions instr = new frmInstructions();
            instr.Show();
        }

        void pctnew_Click(object sender, EventArgs e)
        {
            frmGamemode gamemodes = new frmGamemode(soundEnabled);
            gamemodes.Show();
        }

        void pctquit_Click(object sender, EventArgs e)
        {
            frmEnding ending = new frmEnding(this);
            ending.Show();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
           System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStart));
            this.SuspendLayout();
            // 
            // frmStart
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmStart";
            this.Text = "Towers of Obnerio";
            this.ResumeLayout(false);

        }
    }
}
