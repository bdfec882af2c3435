/*
 * Draws a score as a vertical column of digit images over a background bar image, with all sizes
 * passed through the shared clsScaledSize. The constructor sizes the panel from the background
 * image, and setScore stores the value as its decimal string. OnPaint stretches the background
 * over the whole panel, then stacks one image per character from top to bottom at the left edge.
 * ScoreStackTop measures that same column first, so OnPaint can start it at an offset that centers
 * it vertically.
 */
using System.Windows.Forms;
using System.Drawing;

namespace TowersOfHanoi
{
    public class clsEindScore : System.Windows.Forms.Panel
    {
        /// <summary>
        /// One image per decimal digit; the character n in the score string selects getalN in both
        /// ScoreStackTop and OnPaint.
        /// </summary>
        Image getal0 = Properties.Resources.score0;
        Image getal1 = Properties.Resources.score1;
        Image getal2 = Properties.Resources.score2;
        Image getal3 = Properties.Resources.score3;
        Image getal4 = Properties.Resources.score4;
        Image getal5 = Properties.Resources.score5;
        Image getal6 = Properties.Resources.score6;
        Image getal7 = Properties.Resources.score7;
        Image getal8 = Properties.Resources.score8;
        Image getal9 = Properties.Resources.score9;
        /// <summary>
        /// Destination and source rectangles reused by every DrawImage call in OnPaint; each is
        /// overwritten before use and carries nothing between paints.
        /// </summary>
        Rectangle des;
        Rectangle src;
        Image ImgBg = Properties.Resources.scoreBalk;
        /// <summary>
        /// Supplied by the caller; every width and height here passes through it and is truncated
        /// to whole pixels.
        /// </summary>
        clsScaledSize scaleme;

        /// <summary>
        /// Starts as "0", so a panel painted before any setScore call shows a single zero digit.
        /// </summary>
        string score = "0";

        public clsEindScore(clsScaledSize scaled)
        {
            scaleme = scaled;
            // The panel's size follows the background image's reference size, so the digit column
            // is centered against this scaled height.
            this.Width = scaleme.scaleSize(ImgBg.Width, "w");
            this.Height = scaleme.scaleSize(ImgBg.Height, "h");
        }
        public void setScore(int getal)
        {
            // The new value shows on the next OnPaint, which reads this string.
            score = getal.ToString();
        }
        /// <summary>
        /// Returns the top offset that centers the digit stack. Each digit's height
        /// is scaled and truncated one by one, exactly as OnPaint advances. Both switches must stay
        /// in step or the stack drifts off center.
        /// </summary>
        private int ScoreStackTop()
        {
            int repeat = score.Length;
            int CountLength = 0;
            for (int i = 0; i < repeat; i++)
            {

                // Characters other than 0-9, such as the minus sign of a negative score, match no
                // case and add no height.
                switch (score.Substring(i, 1))
                {
                    case "0":
                        CountLength = CountLength + scaleme.scaleSize(getal0.Height, "h");
                        break;
                    case "1":
                        CountLength = CountLength + scaleme.scaleSize(getal1.Height, "h");
                        break;
                    case "2":
                        CountLength = CountLength + scaleme.scaleSize(getal2.Height, "h");
                        break;
                    case "3":
                        CountLength = CountLength + scaleme.scaleSize(getal3.Height, "h");
                        break;
                    case "4":
                        CountLength = CountLength + scaleme.scaleSize(getal4.Height, "h");
                        break;
                    case "5":
                        CountLength = CountLength + scaleme.scaleSize(getal5.Height, "h");
                        break;
                    case "6":
                        CountLength = CountLength + scaleme.scaleSize(getal6.Height, "h");
                        break;
                    case "7":
                        CountLength = CountLength + scaleme.scaleSize(getal7.Height, "h");
                        break;
                    case "8":
                        CountLength = CountLength + scaleme.scaleSize(getal8.Height, "h");
                        break;
                    case "9":
                        CountLength = CountLength + scaleme.scaleSize(getal9.Height, "h");
                        break;
                }
            }
            // Example: on a screen 400 pixels high the height ratio is 2, so a 45-pixel digit
            // scales to 22 (22.5 truncated). For score "12" with two such digits CountLength is
            // 44, and a 300-pixel background gives a panel 150 high, so top = (150 - 44) / 2 = 53.
            // A column taller than the panel gives a negative top.
            return (this.Height - CountLength) / 2;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            int topBegin;
            int repeat = score.Length;

            // Computed before the loop, because the loop then moves topBegin down by each digit's
            // scaled height.
            topBegin = ScoreStackTop();

            des = new Rectangle(0, 0, this.Width, this.Height);
            src = new Rectangle(0, 0, ImgBg.Width, ImgBg.Height);

            // The background is drawn first so the digits paint over it; the source rectangle
            // covers the whole image, which is stretched to the panel.
            g.DrawImage(ImgBg, des, src, GraphicsUnit.Pixel);

            for (int i = 0; i < repeat; i++)
            {

                // Each case draws its digit at the left edge with its own scaled width and height,
                // then moves topBegin down by the same scaled height that ScoreStackTop added for
                // it. Non-digit characters are skipped without moving topBegin.
                switch (score.Substring(i, 1))
                {
                    case "0":
                        des = new Rectangle(0, topBegin, scaleme.scaleSize(getal0.Width, "w"), scaleme.scaleSize(getal0.Height, "h"));
                        src = new Rectangle(0, 0, getal0.Width, getal0.Height);
                        g.DrawImage(getal0, des, src, GraphicsUnit.Pixel);
                        topBegin = topBegin + scaleme.scaleSize(getal0.Height, "h");
                        break;
                    case "1":
                        des = new Rectangle(0, topBegin, scaleme.scaleSize(getal1.Width, "w"), scaleme.scaleSize(getal1.Height, "h"));
                        src = new Rectangle(0, 0, getal1.Width, getal1.Height);
                        g.DrawImage(getal1, des, src, GraphicsUnit.Pixel);
                        topBegin = topBegin + scaleme.scaleSize(getal1.Height, "h");
                        break;
                    case "2":
                        des = new Rectangle(0, topBegin, scaleme.scaleSize(getal2.Width, "w"), scaleme.scaleSize(getal2.Height, "h"));
                        src = new Rectangle(0, 0, getal2.Width, getal2.Height);
                        g.DrawImage(getal2, des, src, GraphicsUnit.Pixel);
                        topBegin = topBegin + scaleme.scaleSize(getal2.Height, "h");
                        break;
                    case "3":
                        des = new Rectangle(0, topBegin, scaleme.scaleSize(getal3.Width, "w"), scaleme.scaleSize(getal3.Height, "h"));
                        src = new Rectangle(0, 0, getal3.Width, getal3.Height);
                        g.DrawImage(getal3, des, src, GraphicsUnit.Pixel);
                        topBegin = topBegin + scaleme.scaleSize(getal3.Height, "h");
                        break;
                    case "4":
                        des = new Rectangle(0, topBegin, scaleme.scaleSize(getal4.Width, "w"), scaleme.scaleSize(getal4.Height, "h"));
                        src = new Rectangle(0, 0, getal4.Width, getal4.Height);
                        g.DrawImage(getal4, des, src, GraphicsUnit.Pixel);
                        topBegin = topBegin + scaleme.scaleSize(getal4.Height, "h");
                        break;
                    case "5":
                        des = new Rectangle(0, topBegin, scaleme.scaleSize(getal5.Width, "w"), scaleme.scaleSize(getal5.Height, "h"));
                        src = new Rectangle(0, 0, getal5.Width, getal5.Height);
                        g.DrawImage(getal5, des, src, GraphicsUnit.Pixel);
                        topBegin = topBegin + scaleme.scaleSize(getal5.Height, "h");
                        break;
                    case "6":
                        des = new Rectangle(0, topBegin, scaleme.scaleSize(getal6.Width, "w"), scaleme.scaleSize(getal6.Height, "h"));
                        src = new Rectangle(0, 0, getal6.Width, getal6.Height);
                        g.DrawImage(getal6, des, src, GraphicsUnit.Pixel);
                        topBegin = topBegin + scaleme.scaleSize(getal6.Height, "h");
                        break;
                    case "7":
                        des = new Rectangle(0, topBegin, scaleme.scaleSize(getal7.Width, "w"), scaleme.scaleSize(getal7.Height, "h"));
                        src = new Rectangle(0, 0, getal7.Width, getal7.Height);
                        g.DrawImage(getal7, des, src, GraphicsUnit.Pixel);
                        topBegin = topBegin + scaleme.scaleSize(getal7.Height, "h");
                        break;
                    case "8":
                        des = new Rectangle(0, topBegin, scaleme.scaleSize(getal8.Width, "w"), scaleme.scaleSize(getal8.Height, "h"));
                        src = new Rectangle(0, 0, getal8.Width, getal8.Height);
                        g.DrawImage(getal8, des, src, GraphicsUnit.Pixel);
                        topBegin = topBegin + scaleme.scaleSize(getal8.Height, "h");
                        break;
                    case "9":
                        des = new Rectangle(0, topBegin, scaleme.scaleSize(getal9.Width, "w"), scaleme.scaleSize(getal9.Height, "h"));
                        src = new Rectangle(0, 0, getal9.Width, getal9.Height);
                        g.DrawImage(getal9, des, src, GraphicsUnit.Pixel);
                        topBegin = topBegin + scaleme.scaleSize(getal9.Height, "h");
                        break;
                }
            }
      
      
      }
  }
}
