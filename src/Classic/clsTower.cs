/*
 * Draws one peg of the puzzle on a panel: a steel backdrop chosen by the peg number, up to ten
 * disk bitmaps read from a slot array, and optionally one lifted disk off to the right.
 * Construction loads every bitmap once and resizes it through the clsScaledSize passed in, so
 * OnPaint only places images that are already the right size. The slot array is held by reference,
 * so changes the owner makes to it show on the next repaint. setTempBlock sets the lifted disk the
 * same way, with no repaint of its own.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TowersOfHanoi 
{
    public class clsTower : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Disk number of the lifted disk drawn at _xSelectedOffset, from 1 to 10. Zero or any
        /// other value draws no lifted disk.
        /// </summary>
        int DrawTempBlock = 0;
        /// <summary>
        /// OnPaint reads this array at indexes 0 to 9, so it must have at least ten elements. Each
        /// element holds a disk number from 1 to 10, and any other value leaves that slot empty.
        /// </summary>
        private int[] _stok;
        private System.Drawing.Image img1;
        private System.Drawing.Image img2;
        private System.Drawing.Image img3;
        private System.Drawing.Image img4;
        private System.Drawing.Image img5;
        private System.Drawing.Image img6;
        private System.Drawing.Image img7;
        private System.Drawing.Image img8;
        private System.Drawing.Image img9;
        private System.Drawing.Image img10;
        private System.Drawing.Image imgSteel;
        /// <summary>
        /// For each disk, setImageSizes fills in the top edge that centres it vertically in the
        /// panel, plus its scaled width and height.
        /// </summary>
        private int _yImg10;
        private int _widthImg10;
        private int _heightImg10;
        private int _yImg9;
        private int _widthImg9;
        private int _heightImg9;
        private int _yImg8;
        private int _widthImg8;
        private int _heightImg8;
        private int _yImg7;
        private int _widthImg7;
        private int _heightImg7;
        private int _yImg6;
        private int _widthImg6;
        private int _heightImg6;
        private int _yImg5;
        private int _widthImg5;
        private int _heightImg5;
        private int _yImg4;
        private int _widthImg4;
        private int _heightImg4;
        private int _yImg3;
        private int _widthImg3;
        private int _heightImg3;
        private int _yImg2;
        private int _widthImg2;
        private int _heightImg2;
        private int _yImg1;
        private int _widthImg1;
        private int _heightImg1;
        private int _widthSteel;
        private int _heightSteel;
        /// <summary>
        /// Scaled x position of the lifted disk. _xOffset is the spacing between slots.
        /// </summary>
        private int _xSelectedOffset;
        private int _xOffset;
        clsScaledSize scaleme;
        int _height;
        int _width;
        int Toren=0;

        /// <summary>
        /// Order matters here. Toren must be set before setImageSizes picks the steel image, and
        /// _height before it centres the disks vertically. _xOffset is read after setImageSizes, so
        /// it is the scaled width of disk 1, not the resource width.
        /// </summary>
        public clsTower(int[] stok, int torennr, clsScaledSize scale) 
        {
            scaleme = scale;
            Width = scaleme.scaleSize(460, "w");
            Height = scaleme.scaleSize(215, "h");
            _height = Height;
            _width = Width;
            Toren = torennr;
            setImageSizes();
            _xSelectedOffset = scaleme.scaleSize(380, "w");
            _xOffset = img1.Width;
            _stok = stok;
        }

        /// <summary>
        /// Stores the lifted disk number without repainting, so it shows on the next paint. Pass 0
        /// to clear it.
        /// </summary>
        public void setTempBlock(int block)
        {
            DrawTempBlock = block;
        }


        /// <summary>
        /// Loads the eleven bitmaps, works out every scaled size and vertical position, then
        /// replaces each bitmap with a resized copy. The sizes are read from the resource
        /// dimensions before that replacement, so the two blocks must stay in this order.
        /// </summary>
        private void setImageSizes()
        {
            img1 = global::TowersOfHanoi.Properties.Resources._1;
            img2 = global::TowersOfHanoi.Properties.Resources._2;
            img3 = global::TowersOfHanoi.Properties.Resources._3;
            img4 = global::TowersOfHanoi.Properties.Resources._4;
            img5 = global::TowersOfHanoi.Properties.Resources._5;
            img6 = global::TowersOfHanoi.Properties.Resources._6;
            img7 = global::TowersOfHanoi.Properties.Resources._7;
            img8 = global::TowersOfHanoi.Properties.Resources._8;
            img9 = global::TowersOfHanoi.Properties.Resources._9;
            img10 = global::TowersOfHanoi.Properties.Resources._10;

            // Pegs 1 and 2 get their own steel images. Every other number, including 0 and 3, uses
            // steel3.
            if (Toren == 1)
            {
                imgSteel = global::TowersOfHanoi.Properties.Resources.steel1;
            }
            else if (Toren == 2)
            {
                imgSteel = global::TowersOfHanoi.Properties.Resources.steel2;
            }
            else 
            {
                imgSteel = global::TowersOfHanoi.Properties.Resources.steel3;
            }


            // Centring uses integer division. With a panel 215 high and a disk scaled to 40 high,
            // the top edge is (215 - 40) / 2 = 87, and an odd remainder is dropped.
            _yImg10 = (_height-(scaleme.scaleSize (img10.Height,"h")))/2;
            _widthImg10 = scaleme.scaleSize(img10.Width, "w");
            _heightImg10 = scaleme.scaleSize(img10.Height, "h");
            _yImg9 = (_height - (scaleme.scaleSize (img9.Height,"h")))/2;
            _widthImg9 = scaleme.scaleSize(img9.Width, "w");
            _heightImg9 = scaleme.scaleSize(img9.Height, "h");
            _yImg8 = (_height - (scaleme.scaleSize (img8.Height,"h")))/2;
            _widthImg8 = scaleme.scaleSize(img8.Width, "w");
            _heightImg8 = scaleme.scaleSize(img8.Height, "h");
            _yImg7 = (_height - (scaleme.scaleSize (img7.Height,"h")))/2;
            _widthImg7 = scaleme.scaleSize(img7.Width, "w");
            _heightImg7 = scaleme.scaleSize(img7.Height, "h");
            _yImg6 = (_height - (scaleme.scaleSize (img6.Height,"h")))/2;
            _widthImg6 = scaleme.scaleSize(img6.Width, "w");
            _heightImg6 = scaleme.scaleSize(img6.Height, "h");
            _yImg5 = (_height - (scaleme.scaleSize (img5.Height,"h")))/2;
            _widthImg5 = scaleme.scaleSize(img5.Width, "w");
            _heightImg5 = scaleme.scaleSize(img5.Height, "h");
            _yImg4 = (_height - (scaleme.scaleSize (img4.Height,"h")))/2;
            _widthImg4 = scaleme.scaleSize(img4.Width, "w");
            _heightImg4 = scaleme.scaleSize(img4.Height, "h");
            _yImg3 = (_height - (scaleme.scaleSize (img3.Height,"h")))/2;
            _widthImg3 = scaleme.scaleSize(img3.Width, "w");
            _heightImg3 = scaleme.scaleSize(img3.Height, "h");
            _yImg2 = (_height - (scaleme.scaleSize (img2.Height,"h")))/2;
            _widthImg2 = scaleme.scaleSize(img2.Width, "w");
            _heightImg2 = scaleme.scaleSize(img2.Height, "h");
            _yImg1 = (_height - (scaleme.scaleSize (img1.Height,"h")))/2;
            _widthImg1 = scaleme.scaleSize(img1.Width, "w");
            _heightImg1 = scaleme.scaleSize(img1.Height, "h");
            // The steel backdrop is only resized, never centred, because OnPaint draws it at the
            // top-left corner.
            _widthSteel = scaleme.scaleSize(imgSteel.Width, "w");
            _heightSteel = scaleme.scaleSize(imgSteel.Height, "h");

            // From here on, img1 to img10 and imgSteel are already at scaled size. That is why the
            // constructor can read img1.Width as the scaled slot spacing.
            img1 = Resize((Bitmap)img1, _widthImg1, _heightImg1);
            img2 = Resize((Bitmap)img2, _widthImg2, _heightImg2);
            img3 = Resize((Bitmap)img3, _widthImg3, _heightImg3);
            img4 = Resize((Bitmap)img4, _widthImg4, _heightImg4);
            img5 = Resize((Bitmap)img5, _widthImg5, _heightImg5);
            img6 = Resize((Bitmap)img6, _widthImg6, _heightImg6);
            img7 = Resize((Bitmap)img7, _widthImg7, _heightImg7);
            img8 = Resize((Bitmap)img8, _widthImg8, _heightImg8);
            img9 = Resize((Bitmap)img9, _widthImg9, _heightImg9);
            img10 = Resize((Bitmap)img10, _widthImg10, _heightImg10);
            imgSteel = Resize((Bitmap)imgSteel, _widthSteel, _heightSteel);
        }
        /// <summary>
        /// Returns a new bitmap of the given size with the whole source stretched into it. The
        /// source bitmap itself is not changed.
        /// </summary>
        public Bitmap Resize(Bitmap source, int width, int height)
        {
            Bitmap resizedImage = new Bitmap(width, height);

            // The using block disposes the Graphics once the copy is drawn. The new bitmap is
            // returned to the caller, which then holds it.
            using (Graphics gfx = Graphics.FromImage(resizedImage))
            {
                Rectangle destArea = new Rectangle(0, 0, width, height);
                Rectangle sourceArea = new Rectangle(0, 0, source.Width, source.Height);

                gfx.DrawImage(source, destArea, sourceArea, GraphicsUnit.Pixel);
            }

            return resizedImage;
        }
        protected override void OnPaint(PaintEventArgs e) 
        {
            Graphics g = e.Graphics;

            // Draws the steel first, at the top-left corner, so every disk drawn after it appears
            // on top.
            g.DrawImage(imgSteel, 0, 0);

            if (DrawTempBlock != 0) // if 0 then no block selected means no temp block to draw
            {
                switch (DrawTempBlock)
                {
                    case 10:
                        // The lifted disk uses the same vertical centring as a stacked disk, so
                        // only its x position differs.
                        g.DrawImage(img10, _xSelectedOffset, _yImg10);
                        break;
                    case 9:
                        g.DrawImage(img9, _xSelectedOffset, _yImg9);
                        break;
                    case 8:
                        g.DrawImage(img8, _xSelectedOffset, _yImg8);
                        break;
                    case 7:
                        g.DrawImage(img7, _xSelectedOffset, _yImg7);
                        break;
                    case 6:
                        g.DrawImage(img6, _xSelectedOffset, _yImg6);
                        break;
                    case 5:
                        g.DrawImage(img5, _xSelectedOffset, _yImg5);
                        break;
                    case 4:
                        g.DrawImage(img4, _xSelectedOffset, _yImg4);
                        break;
                    case 3:
                        g.DrawImage(img3, _xSelectedOffset, _yImg3);
                        break;
                    case 2:
                        g.DrawImage(img2, _xSelectedOffset, _yImg2);
                        break;
                    case 1:
                        g.DrawImage(img1, _xSelectedOffset, _yImg1);
                        break;
                }
            }
            // Slot i is drawn at x = _xOffset * i. With disk 1 scaled to 40 wide, slot 3 starts at
            // x 120.
            for (int i = 0; i < 10; i++)
            {
                // Each disk is drawn with its top-left corner at its slot position, so a wider
                // disk in the same slot reaches further to the right.
                switch (_stok[i])
                {
                    case 10:
                        g.DrawImage(img10, _xOffset * i, _yImg10);
                        break;
                    case 9:
                        g.DrawImage(img9, _xOffset * i, _yImg9);
                        break;
                    case 8:
                        g.DrawImage(img8, _xOffset * i, _yImg8);
                        break;
                    case 7:
                        g.DrawImage(img7, _xOffset * i, _yImg7);
                        break;
                    case 6:
                        g.DrawImage(img6, _xOffset * i, _yImg6);
                        break;
                    case 5:
                        g.DrawImage(img5, _xOffset * i, _yImg5);
                        break;
                    case 4:
                        g.DrawImage(img4, _xOffset * i, _yImg4);
                        break;
                    case 3:
                        g.DrawImage(img3, _xOffset * i, _yImg3);
                        break;
                    case 2:
                        g.DrawImage(img2, _xOffset * i, _yImg2);
                        break;
                    case 1:
                        g.DrawImage(img1, _xOffset * i, _yImg1);
                        break;
                }
            }
        }
    }
}
