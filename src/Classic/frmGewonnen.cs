using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TowersOfHanoi
{
    /// <summary>
    /// Shows the final score of a game and records it among the five best in the scores file
    /// (frmWallOfFame.scoreFile). A tap closes it.
    /// </summary>
    public class frmGewonnen : Form
    {
        PictureBox pctbg = new PictureBox();
        clsEindScore eindScore;
        clsScaledSize scaleme;

        public frmGewonnen(int score)
        {
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.WindowState = FormWindowState.Maximized;
            this.Menu = null;
            this.Text = string.Empty;
            this.ControlBox = false;
            this.Size = Screen.PrimaryScreen.WorkingArea.Size;

            scaleme = new clsScaledSize(this.Width, this.Height);

            pctbg.Width = this.Width;
            pctbg.Height = this.Height;
            pctbg.Image = Properties.Resources.begin;
            pctbg.SizeMode = PictureBoxSizeMode.StretchImage;

            // The score bar sits in the middle of the 480x800 design.
            eindScore = new clsEindScore(scaleme);
            eindScore.Left = scaleme.scaleSize(210, "w");
            eindScore.Top = scaleme.scaleSize(200, "h");
            eindScore.setScore(score);

            pctbg.Click += new EventHandler(tap_Click);
            eindScore.Click += new EventHandler(tap_Click);

            this.Controls.Add(eindScore);
            this.Controls.Add(pctbg);

            SaveScore(score);
        }

        /// <summary>
        /// Keeps the five best scores, best first, one a line.
        /// </summary>
        void SaveScore(int score)
        {
            List<int> scores = new List<int>(frmWallOfFame.ReadScores());
            scores.Add(score);
            File.WriteAllLines(frmWallOfFame.scoreFile,
                scores.OrderByDescending(s => s).Take(5).Select(s => s.ToString()).ToArray());
        }

        void tap_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
