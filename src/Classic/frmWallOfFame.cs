using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace TowersOfHanoi
{
    /// <summary>
    /// High scores: the best scores stored so far (at most five), each in a clsEindScore, side by
    /// side. Like the menu, it reads from right to left: the best score stands at the right. A tap
    /// closes it.
    /// </summary>
    public class frmWallOfFame : Form
    {
        /// <summary>
        /// One plain text file beside the executable, one score a line, best first; frmGewonnen
        /// writes it.
        /// </summary>
        public static string scoreFile = Path.Combine(
            Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "highscores.txt");

        PictureBox pctbg = new PictureBox();
        clsScaledSize scaleme;

        public frmWallOfFame()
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
            pctbg.Click += new EventHandler(tap_Click);

            int[] scores = ReadScores();
            for (int i = 0; i < scores.Length; i++)
            {
                // Bars 60 wide, 80 apart, from x 360 leftwards.
                clsEindScore eindScore = new clsEindScore(scaleme);
                eindScore.Left = scaleme.scaleSize(360 - 80 * i, "w");
                eindScore.Top = scaleme.scaleSize(200, "h");
                eindScore.setScore(scores[i]);
                eindScore.Click += new EventHandler(tap_Click);
                this.Controls.Add(eindScore);
            }
            this.Controls.Add(pctbg);
        }

        /// <summary>
        /// The stored scores as they stand in the file; none when there is no file yet.
        /// </summary>
        public static int[] ReadScores()
        {
            if (!File.Exists(scoreFile)) return new int[0];
            return File.ReadAllLines(scoreFile).Select(int.Parse).ToArray();
        }

        void tap_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
