/*
 * Draws a score as a vertical column of bitmaps on a panel: a header image at the top, then one
 * digit image for each decimal digit, read left to right and stacked downward. setScore only
 * stores the number as text, and OnPaint turns each character into an image and a position. Every
 * size and offset passes through the clsScaledSize given to the constructor, so the column follows
 * the same scaling as the rest of the layout.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TowersOfHanoi
{
    public class clsScore : Panel
    {
        /// <summary>
        /// Scaler supplied by the owner. Every width here uses the "w" axis and every height uses
        /// the "h" axis.
        /// </summary>
        clsScaledSize scaleme;
        /// <summary>
        /// Text form of the last value given to setScore. It starts at "0", so a new panel shows a
        /// single zero below the header.
        /// </summary>
        string score = "0";
        /// <summary>
        /// OnPaint picks one of these digit images for each character through its switch, so getal0
        /// to getal9 must stay in step with the cases there.
        /// </summary>
        private System.Drawing.Image getal0 = global::TowersOfHanoi.Properties.Resources.getal0;
        private System.Drawing.Image getal1 = global::TowersOfHanoi.Properties.Resources.getal1;
        private System.Drawing.Image getal2 = global::TowersOfHanoi.Properties.Resources.getal2;
        private System.Drawing.Image getal3 = global::TowersOfHanoi.Properties.Resources.getal3;
        private System.Drawing.Image getal4 = global::TowersOfHanoi.Properties.Resources.getal4;
        private System.Drawing.Image getal5 = global::TowersOfHanoi.Properties.Resources.getal5;
        private System.Drawing.Image getal6 = global::TowersOfHanoi.Properties.Resources.getal6;
        private System.Drawing.Image getal7 = global::TowersOfHanoi.Properties.Resources.getal7;
        private System.Drawing.Image getal8 = global::TowersOfHanoi.Properties.Resources.getal8;
        private System.Drawing.Image getal9 = global::TowersOfHanoi.Properties.Resources.getal9;
        /// <summary>
        /// Header drawn above the digits. Its scaled height sets where the first digit begins.
        /// </summary>
        private System.Drawing.Image Imgscore = global::TowersOfHanoi.Properties.Resources.score;
       

        public clsScore(clsScaledSize scaled)
        {
            scaleme = scaled;
            // The panel is a narrow fixed column, 23 by 300 before scaling. Digits drawn below its
            // scaled height fall outside the panel and are not shown.
            Width = scaleme.scaleSize(23, "w");
            Height = scaleme.scaleSize(300, "h");
        }
        /// <summary>
        /// Stores the value only and does not repaint, so the caller must invalidate or refresh the
        /// panel for new digits to appear. A negative number gives a leading "-", which matches no
        /// case in OnPaint and is skipped without moving the column down.
        /// </summary>
        public void setScore(int getal) 
        {
            score = getal.ToString();
        }
        /// <summary>
        /// Walks the column from top to bottom and keeps y_start as the running top edge. The
        /// header comes first, then each digit, and each step adds that image's scaled height.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            
            Rectangle dest_rect,source_rect;
            int y_start = 0;
            int lengte = score.Length;

            
            // The source rectangle covers the whole bitmap and the destination is its scaled size,
            // so DrawImage stretches the image in one call.
            dest_rect = new Rectangle(0, y_start, scaleme.scaleSize(Imgscore.Width, "w"), scaleme.scaleSize(Imgscore.Height, "h"));
            source_rect = new Rectangle(0, 0, Imgscore.Width, Imgscore.Height);
            g.DrawImage(Imgscore, dest_rect, source_rect, GraphicsUnit.Pixel);
            y_start += scaleme.scaleSize(Imgscore.Height, "h");

            // Example: a score of 105 becomes "105". With the header scaled to 60 high and each
            // digit to 30, the 1 is drawn at y 60, the 0 at y 90 and the 5 at y 120.
            for (int i = 0; i < lengte; i++)
            {
                // Each case repeats the same four steps with a different image. A character
                // outside 0 to 9 draws nothing and leaves y_start unchanged.
                switch (score.Substring(i, 1)) 
                {
                    case "0":
                        dest_rect = new Rectangle(0, y_start, scaleme.scaleSize(getal0.Width, "w"), scaleme.scaleSize(getal0.Height, "h"));
                        source_rect = new Rectangle(0, 0, getal0.Width, getal0.Height);
                        g.DrawImage(getal0, dest_rect, source_rect, GraphicsUnit.Pixel);
                        y_start += scaleme.scaleSize(getal0.Height, "h");
                        break;
                    case "1":
                        dest_rect = new Rectangle(0, y_start, scaleme.scaleSize(getal1.Width, "w"), scaleme.scaleSize(getal1.Height, "h"));
                        source_rect = new Rectangle(0, 0, getal1.Width, getal1.Height);
                        g.DrawImage(getal1, dest_rect, source_rect, GraphicsUnit.Pixel);
                        y_start += scaleme.scaleSize(getal1.Height, "h");
                        break;
                    case "2":
                        dest_rect = new Rectangle(0, y_start, scaleme.scaleSize(getal2.Width, "w"), scaleme.scaleSize(getal2.Height, "h"));
                        source_rect = new Rectangle(0, 0, getal2.Width, getal2.Height);
                        g.DrawImage(getal2, dest_rect, source_rect, GraphicsUnit.Pixel);
                        y_start += scaleme.scaleSize(getal2.Height, "h");
                        break;
                    case "3":
                        dest_rect = new Rectangle(0, y_start, scaleme.scaleSize(getal3.Width, "w"), scaleme.scaleSize(getal3.Height, "h"));
                        source_rect = new Rectangle(0, 0, getal3.Width, getal3.Height);
                        g.DrawImage(getal3, dest_rect, source_rect, GraphicsUnit.Pixel);
                        y_start += scaleme.scaleSize(getal3.Height, "h");
                        break;
                    case "4":
                        dest_rect = new Rectangle(0, y_start, scaleme.scaleSize(getal4.Width, "w"), scaleme.scaleSize(getal4.Height, "h"));
                        source_rect = new Rectangle(0, 0, getal4.Width, getal4.Height);
                        g.DrawImage(getal4, dest_rect, source_rect, GraphicsUnit.Pixel);
                        y_start += scaleme.scaleSize(getal4.Height, "h");
                        break;
                    case "5":
                        dest_rect = new Rectangle(0, y_start, scaleme.scaleSize(getal5.Width, "w"), scaleme.scaleSize(getal5.Height, "h"));
                        source_rect = new Rectangle(0, 0, getal5.Width, getal5.Height);
                        g.DrawImage(getal5, dest_rect, source_rect, GraphicsUnit.Pixel);
                        y_start += scaleme.scaleSize(getal5.Height, "h");
                        break;
                    case "6":
                        dest_rect = new Rectangle(0, y_start, scaleme.scaleSize(getal6.Width, "w"), scaleme.scaleSize(getal6.Height, "h"));
                        source_rect = new Rectangle(0, 0, getal6.Width, getal6.Height);
                        g.DrawImage(getal6, dest_rect, source_rect, GraphicsUnit.Pixel);
                        y_start += scaleme.scaleSize(getal6.Height, "h");
                        break;
                    case "7":
                        dest_rect = new Rectangle(0, y_start, scaleme.scaleSize(getal7.Width, "w"), scaleme.scaleSize(getal7.Height, "h"));
                        source_rect = new Rectangle(0, 0, getal7.Width, getal7.Height);
                        g.DrawImage(getal7, dest_rect, source_rect, GraphicsUnit.Pixel);
                        y_start += scaleme.scaleSize(getal7.Height, "h");
                        break;
                    case "8":
                        dest_rect = new Rectangle(0, y_start, scaleme.scaleSize(getal8.Width, "w"), scaleme.scaleSize(getal8.Height, "h"));
                        source_rect = new Rectangle(0, 0, getal8.Width, getal8.Height);
                        g.DrawImage(getal8, dest_rect, source_rect, GraphicsUnit.Pixel);
                        y_start += scaleme.scaleSize(getal8.Height, "h");
                        break;
                    case "9":
                        dest_rect = new Rectangle(0, y_start, scaleme.scaleSize(getal9.Width, "w"), scaleme.scaleSize(getal9.Height, "h"));
                        source_rect = new Rectangle(0, 0, getal9.Width, getal9.Height);
                        g.DrawImage(getal9, dest_rect, source_rect, GraphicsUnit.Pixel);
                        y_start += scaleme.scaleSize(getal9.Height, "h");
                        break;
                }
            }
        }
    }
}
