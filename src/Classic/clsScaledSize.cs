/*
 * Maps sizes laid out for a 480x800 reference screen onto the screen size given to the
 * constructor, scaling widths and heights separately.
 */
namespace TowersOfHanoi
{
    public class clsScaledSize
    {
        private double scaledWidth;
        private double scaledHeight;
        private double ratioWidth;
        private double ratioHeight;
        private double originalWidth = 480.0;
        private double originalHeight = 800.0;

        public clsScaledSize(int iWidth, int iHeight)
        {
            scaledWidth = iWidth;
            scaledHeight = iHeight;
            ratioHeight = originalHeight/iHeight;
            ratioWidth = originalWidth/iWidth;
        }
        public int scaleSize(int originalSize, string mode)
        {
            double scaledSize;

            if (mode == "w")
            {
                // At width 240 the ratio is 2, so 255 becomes 127.5, which the cast truncates to
                // 127. Any mode other than "w" scales by height.
                scaledSize = originalSize / ratioWidth;
            }
            else
            {
                scaledSize = originalSize / ratioHeight;
            }
            return (int)scaledSize;


        }
    }
}
