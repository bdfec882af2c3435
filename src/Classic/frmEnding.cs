using System;
using System.Windows.Forms;

namespace TowersOfHanoi
{
    /// <summary>
    /// The closing screen after Quit: it shows for two seconds, then closes itself and the start
    /// form it was given, which ends the program.
    /// </summary>
    public class frmEnding : Form
    {
        PictureBox pctbg = new PictureBox();
        System.Windows.Forms.Timer tmr = new System.Windows.Forms.Timer();
        frmStart start;

        public frmEnding(frmStart startform)
        {
            start = startform;
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.WindowState = FormWindowState.Maximized;
            this.Menu = null;
            this.Text = string.Empty;
            this.ControlBox = false;
            this.Size = Screen.PrimaryScreen.WorkingArea.Size;

            pctbg.Width = this.Width;
            pctbg.Height = this.Height;
            pctbg.Image = Properties.Resources.begin;
            pctbg.SizeMode = PictureBoxSizeMode.StretchImage;
            this.Controls.Add(pctbg);

            tmr.Interval = 2000;
            tmr.Tick += new EventHandler(tmr_Tick);
            tmr.Enabled = true;
        }

        void tmr_Tick(object sender, EventArgs e)
        {
            tmr.Enabled = false;
            this.Close();
            start.Close();
        }
    }
}
