/*
 * Runs a Towers of Hanoi game on a full-screen form with three towers whose stacks are held in the
 * arrays stok1, stok2 and stok3. A click on a tower goes through PerformAction, which alternates
 * between lifting the top block ("get") and dropping it on a tower ("set"). A drop is refused if
 * the block beneath is smaller. After every click, CheckLevelFinished tests whether tower 3 holds
 * the full stack; if so, SetYourScore settles the score and the game moves to the next level,
 * ends, or closes in training mode. A one-second timer counts seconds, and those seconds are
 * deducted from the score.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using TowersOfHanoi.Properties;

namespace TowersOfHanoi
{
    public partial class frmHanoi : Form
    {
        /// <summary>
        /// Two-state click mode: "get" means the next tower click lifts a block, "set" means it
        /// drops the held block.
        /// </summary>
        string action = "get";
        /// <summary>
        /// Holds the stoknr passed to GetBlockFromStok for the most recent lift.
        /// </summary>
        int tempBlokVanStok = 0;
        /// <summary>
        /// Size of the block currently held; 0 means nothing is held.
        /// </summary>
        int tempBlockNr = 0;
        /// <summary>
        /// Tower (1 to 3) last clicked, used by PerformAction to pick which tower draws the lifted
        /// block.
        /// </summary>
        int tempStokSelected = 0;
        clsSound snd;
        #region properties
        /// <summary>
        /// Index 0 is the bottom of a tower and 0 marks an empty slot; values are block sizes, with
        /// 10 the largest.
        /// </summary>
        int[] stok1 = new int[10];
        int[] stok2 = new int[10];
        int[] stok3 = new int[10];

        int level = 1;
        /// <summary>
        /// Ten slots per tower come from aantalLevels + 2, and level n uses n + 2 blocks.
        /// </summary>
        int aantalLevels = 8;
        /// <summary>
        /// Incremented once per timer tick; the timer interval is 1000 ms.
        /// </summary>
        int aantalSeconden = 0;
        int score = 0;
        /// <summary>
        /// Counts drop attempts and is reset by SetYourScore.
        /// </summary>
        int aantalStappen = 0;
        bool soundEnabled;
        #endregion
        #region Objects
        clsTower toren1;
        clsTower toren2;
        clsTower toren3;
        clsScore scoreObject;
        clsScaledSize scaleme;
        Panel pnlWhite = new Panel();
        PictureBox pctBg = new PictureBox();
        PictureBox pctPopupMsg = new PictureBox();
        PictureBox pctPopupOk = new PictureBox();
        PictureBox pctBgPopup = new PictureBox();
        Panel pnlPopup = new Panel();
        PictureBox pctLevel = new PictureBox();
        PictureBox pctClose = new PictureBox();
        System.Windows.Forms.Timer tmr;
        #endregion

        /// <summary>
        /// True when a starting level was passed in; the form then closes after that one level
        /// instead of moving on.
        /// </summary>
        bool isTraining = false;

        public frmHanoi(bool enabledsound, int selectedlevel)
        {
            InitializeComponent();
            this.WindowState = FormWindowState.Maximized;
            this.Menu = null;
            this.Text = string.Empty;
            this.ControlBox = false;
            this.Size = Screen.PrimaryScreen.WorkingArea.Size;
            
            // A selectedlevel of 0 starts a normal game at level 1.
            if (selectedlevel != 0)
            {
                isTraining = true;
                this.level = selectedlevel;
            }
            

            // scaleme has to exist before PlaceObjects, which sizes every control through it.
            scaleme = new clsScaledSize(this.Width, this.Height);
            soundEnabled = enabledsound;
            snd = new clsSound(soundEnabled);
            PlaceObjects();
            // tmr is created in InitializeComponent, so the handler can only be attached after
            // that call; StartGame then enables the timer.
            tmr.Tick += new EventHandler(tmr_Tick);
            StartGame();
        }

        private void PlaceObjects()
        {
            pctLevel.Top = scaleme.scaleSize(3, "h");
            pctLevel.Left = scaleme.scaleSize(451, "w");
            pctLevel.Width = scaleme.scaleSize(26, "w");
            pctLevel.Height = scaleme.scaleSize(142, "h");
            pctLevel.SizeMode = PictureBoxSizeMode.StretchImage;
            this.Controls.Add(pctLevel);

            pctClose.Image = TowersOfHanoi.Properties.Resources.close;
            pctClose.Top = scaleme.scaleSize(678, "h");
            pctClose.Left = scaleme.scaleSize(451, "w");
            pctClose.Width = scaleme.scaleSize(26, "w");
            pctClose.Height = scaleme.scaleSize(119, "h");
            pctClose.SizeMode = PictureBoxSizeMode.StretchImage;
            pctClose.Click+=new EventHandler(pctClose_Click);
            this.Controls.Add(pctClose);


            pnlPopup.Width = scaleme.scaleSize(227, "w");
            pnlPopup.Height = scaleme.scaleSize(426, "h");
            // Centres the popup on the form using the already scaled width and height.
            pnlPopup.Left = (this.Width - pnlPopup.Width) / 2;
            pnlPopup.Top = (this.Height - pnlPopup.Height) / 2;
            
            pctBgPopup.Dock = DockStyle.Fill;
            pctBgPopup.Image = TowersOfHanoi.Properties.Resources.message;
            pctBgPopup.SizeMode = PictureBoxSizeMode.StretchImage;

            pctPopupOk.Width = scaleme.scaleSize(29, "w");
            pctPopupOk.Height = scaleme.scaleSize(60, "h");
            pctPopupOk.Left = scaleme.scaleSize(18, "w");
            pctPopupOk.Top = scaleme.scaleSize(183, "h");
            pctPopupOk.Image = TowersOfHanoi.Properties.Resources.message_ok;
            pctPopupOk.SizeMode = PictureBoxSizeMode.StretchImage;
            
            // WinForms draws earlier-added controls in front, so the message and OK images sit
            // above the popup background added after them.
            pnlPopup.Controls.Add(pctPopupMsg);
            pnlPopup.Controls.Add(pctPopupOk);
            pnlPopup.Controls.Add(pctBgPopup);
            this.Controls.Add(pnlPopup);
            pctPopupOk.Click += new EventHandler(pctPopupOk_Click);
            pnlPopup.Visible = false;
            
            scoreObject = new clsScore(scaleme);
            scoreObject.Left = scaleme.scaleSize(450, "w");
            scoreObject.Top = scaleme.scaleSize(300, "h");
            this.Controls.Add(scoreObject);

            pnlWhite.Left = scaleme.scaleSize(445, "w");
            pnlWhite.Top = 0;
            pnlWhite.Width = scaleme.scaleSize(35, "w");
            pnlWhite.Height = scaleme.scaleSize(800, "h");
            this.Controls.Add(pnlWhite);

            // Each tower receives the form's own array, so moves made here on stok1..stok3 are
            // what the towers draw after Refresh.
            toren1 = new clsTower(stok1, 1, scaleme);
            toren2 = new clsTower(stok2, 2, scaleme);
            toren3 = new clsTower(stok3, 3, scaleme);

            toren1.Left = 0;
            toren1.Top = scaleme.scaleSize(40, "h");
            toren1.Click += new EventHandler(toren1_Click);
            this.Controls.Add(toren1);
            toren2.Left = 0;
            toren2.Top = scaleme.scaleSize(293, "h");
            toren2.Click += new EventHandler(toren2_Click);
            this.Controls.Add(toren2);
            toren3.Left = 0;
            toren3.Top = scaleme.scaleSize(545, "h");
            toren3.Click += new EventHandler(toren3_Click);
            this.Controls.Add(toren3);

            pctBg.Image = TowersOfHanoi.Properties.Resources.ingame;
            pctBg.Left = 0;
            pctBg.Top = 0;
            pctBg.Width = this.Width;
            pctBg.Height = this.Height;
            pctBg.SizeMode = PictureBoxSizeMode.StretchImage;
            // Added last, so the background lies behind every other control.
            this.Controls.Add(pctBg);
        }

        /// <summary>
        /// Dismisses the "complete" popup: SetLevel is called again with the already incremented
        /// level to set up the next round, and the towers are made clickable again.
        /// </summary>
        private void pctPopupOk_Click(object sender, EventArgs e)
        {
            EnableTowers();
            StartGame();
            tmr.Enabled = true;
            pnlPopup.Visible = false;
        }

        /// <summary>
        /// Each tower click records the clicked tower, runs one get-or-set step, then refreshes all
        /// three towers so both the source and the target redraw.
        /// </summary>
        private void toren3_Click(object sender, EventArgs e)
        {
            tempStokSelected = 3;
            PerformAction(stok3, 4);
            toren1.Refresh();
            toren2.Refresh();
            toren3.Refresh();
        }
        private void toren2_Click(object sender, EventArgs e)
        {
            tempStokSelected = 2;
            PerformAction(stok2, 2);
            toren1.Refresh();
            toren2.Refresh();
            toren3.Refresh();
        }
        private void toren1_Click(object sender, EventArgs e)
        {
            tempStokSelected = 1;
            PerformAction(stok1, 1);
            toren1.Refresh();
            toren2.Refresh();
            toren3.Refresh();
        }

        void tmr_Tick(object sender, EventArgs e)
        {
            aantalSeconden++;
            System.Diagnostics.Debug.WriteLine("seconden " + aantalSeconden
                + "stappen: " + aantalStappen + "score: " + score);
        }

        private void StartGame()
        {
            SetLevel(level);
            toren1.Refresh();
            toren2.Refresh();
            toren3.Refresh();
            tmr.Enabled = true;
        }

        /// <summary>
        /// Compares the bottom slots of tower 3 with the full starting stack. For level 2 that is 4
        /// blocks, so stok3 must begin 10, 9, 8, 7; any mismatch returns false.
        /// </summary>
        bool CheckLevelFinished()
        {
            //
            // CHECK LEVEL FINISHED
            //
            int totalBlocksForLevel = level + 2;
            int counterFromTop = 10;
            for (int i = 0; i < totalBlocksForLevel; i++)
            {
                if (stok3[i] != counterFromTop)
                {
                    return false;
                }
                counterFromTop--;
            }
            return true;
        }

        /// <summary>
        /// Resets all towers to the start of a level and adds a bonus of level * 1000 to the score.
        /// Completing a level also adds the same bonus in PerformAction, so the score gains it both
        /// when a level is finished and when the next one begins.
        /// </summary>
        private void SetLevel(int level)
        {
            score += level * 1000;
            //
            // SET BLOCKS ON FIRST TOREN
            //
           
            action = "get";
            // Clears all ten slots of every tower, because a previous level may have used more of
            // them.
            for (int i = 0; i < aantalLevels + 2; i++)
            {
                stok1[i] = 0;
                stok2[i] = 0;
                stok3[i] = 0;
            }
            int totalBlocksForLevel = level + 2;
            for (int i = 0; i < totalBlocksForLevel; i++)
            {
                // Level 1 places 10, 9, 8 in slots 0 to 2; level 8 fills all ten slots with 10
                // down to 1.
                stok1[i] = (aantalLevels + 2) - i;
            }
            // A level outside 1 to 8 leaves the previous level image in place.
            switch (level)
            {
                case 1: pctLevel.Image = TowersOfHanoi.Properties.Resources.level1; break;
                case 2: pctLevel.Image = TowersOfHanoi.Properties.Resources.level2; break;
                case 3: pctLevel.Image = TowersOfHanoi.Properties.Resources.level3; break;
                case 4: pctLevel.Image = TowersOfHanoi.Properties.Resources.level4; break;
                case 5: pctLevel.Image = TowersOfHanoi.Properties.Resources.level5; break;
                case 6: pctLevel.Image = TowersOfHanoi.Properties.Resources.level6; break;
                case 7: pctLevel.Image = TowersOfHanoi.Properties.Resources.level7; break;
                case 8: pctLevel.Image = TowersOfHanoi.Properties.Resources.level8; break;
            }
        }

        /// <summary>
        /// Lifts the top block of a tower into tempBlockNr and switches to "set" mode. If the tower
        /// is empty, nothing is lifted but the mode still changes; PerformAction only calls this
        /// after checking that a block is present.
        /// </summary>
        private void GetBlockFromStok(int[] stok, int stoknr)
        {
            action = "set";
            tempBlokVanStok = stoknr;
            // Scans downward from slot 9, so the first non-zero value found is the top block.
            // Example: [10, 9, 8, 0, ...] lifts 8 from slot 2.
            for (int i = aantalLevels + 1; i >= 0; i--)
            {
                if (stok[i] != 0)
                {
                    tempBlockNr = stok[i];
                    stok[i] = 0;
                    break;
                }
            }

        }
        /// <summary>
        /// Drops the held block into the lowest empty slot. On success it clears the held block and
        /// returns to "get" mode. If the drop is refused, the mode stays "set" and the block stays
        /// held for another try.
        /// </summary>
        private void SetBlockOnStok(int[] stok, int stoknr)
        {
            for (int i = 0; i <= aantalLevels + 1; i++)
            {
                if (stok[i] == 0)
                {
                    // An empty tower accepts any block.
                    if (i == 0)
                    {
                        stok[i] = tempBlockNr;
                        action = "get";
                        tempBlockNr = 0;
                        // Passing 0 clears the held-block display on all three towers.
                        toren1.setTempBlock(this.tempBlockNr);
                        toren2.setTempBlock(this.tempBlockNr);
                        toren3.setTempBlock(this.tempBlockNr);

                    }
                    else {
                        // A block may only rest on a larger one: dropping 9 onto a top block of 8
                        // is refused.
                        if (stok[i - 1] > tempBlockNr)
                        {
                            stok[i] = tempBlockNr;
                            action = "get";
                            tempBlockNr = 0;
                            toren1.setTempBlock(this.tempBlockNr);
                            toren2.setTempBlock(this.tempBlockNr);
                            toren3.setTempBlock(this.tempBlockNr);
                        }
                        else
                        {
                            System.Diagnostics.Debug.WriteLine("Blok mag niet groter zijn dan vorige");
                        }
                    }



                    break;
                }


            }
        }
        /// <summary>
        /// Handles one tower click according to the current mode, then checks for level completion
        /// after every click, whether it was a lift or a drop.
        /// </summary>
        private void PerformAction(int[] stok, int stoknr)
        {
            System.Diagnostics.Debug.WriteLine("action : " + action);
            if (action == "get")
            {
                // True when the tower holds any block, since block sizes run from 1 to 10.
                if (stok.Contains(1) ||
                stok.Contains(2) ||
                stok.Contains(3) ||
                stok.Contains(4) ||
                stok.Contains(5) ||
                stok.Contains(6) ||
                stok.Contains(7) ||
                stok.Contains(8) ||
                stok.Contains(9) ||
                stok.Contains(10))
                {
                    GetBlockFromStok(stok, stoknr);
                    this.snd.clickSound();
                    // The lifted block is drawn on the tower it came from; any value other than 1
                    // or 2 selects tower 3.
                    if (tempStokSelected == 1)
                    {
                        toren1.setTempBlock(tempBlockNr);
                    }
                    else if (tempStokSelected == 2)
                    {
                        toren2.setTempBlock(tempBlockNr);
                    }
                    else
                    {
                        toren3.setTempBlock(tempBlockNr);
                    }
                }
            }
            else if (action == "set")
            {
                // The step counter rises before SetBlockOnStok checks block sizes, so a refused
                // drop still counts as a step.
                if (stok.Contains(0))
                {
                    this.snd.clickSound();
                    aantalStappen++;
                    SetBlockOnStok(stok, stoknr);
                }
            }

            if (CheckLevelFinished())
            {
                toren1.Invalidate();
                // Completion bonus, added before SetYourScore deducts steps and seconds.
                score += level * 1000;
                SetYourScore();
                level++;
                if (!isTraining)
                {
                    // After level 8, level becomes 9 and the game ends; earlier levels show the
                    // "complete" popup, whose OK button starts the next level.
                    if (level == aantalLevels + 1)
                    {
                        GameOver();
                    }
                    else
                    {
                        ShowMessage("complete");
                    }
                }
                else
                {
                    // In training mode the form closes after one level without opening the score
                    // form.
                    this.Close();
                }



            }

        }

        private void SetYourScore()
        {
            // The step penalty shrinks as levels rise, because level has not been increased yet:
            // level 1 with 10 steps deducts 10 * 8 = 80, and level 8 deducts 10 * 1 = 10. Steps
            // and seconds are reset once deducted, so each is charged only once.
            score -= aantalStappen * (aantalLevels - (level - 1));
            score -= aantalSeconden;
            aantalStappen = 0;
            aantalSeconden = 0;
            scoreObject.setScore(score);
            scoreObject.Invalidate();
        }

        /// <summary>
        /// Stops the timer, opens frmGewonnen with the final score, stops all sounds and disposes
        /// this form.
        /// </summary>
        private void GameOver()
        {
            tmr.Enabled = false;
            frmGewonnen g = new frmGewonnen(score);
            g.Show();
            this.snd.stopAllSounds();
            this.Dispose();
        }

        /// <summary>
        /// Settles the steps and seconds of the unfinished level before ending the game.
        /// </summary>
        private void pctClose_Click(object sender, EventArgs e)
        {
            SetYourScore();
            GameOver();
        }

        private void EnableTowers()
        {
            toren1.Enabled = true;
            toren2.Enabled = true;
            toren3.Enabled = true;
        }

        private void DisableTowers()
        {
            toren1.Enabled = false;
            toren2.Enabled = false;
            toren3.Enabled = false;
        }

        /// <summary>
        /// Disables the towers and stops the timer, then fills the popup with the "complete" or
        /// "pause" image. The image is scaled and centred vertically in the popup. Any other value
        /// keeps the previous image.
        /// </summary>
        void ShowMessage(string msg)
        {
            DisableTowers();
            Image complete = TowersOfHanoi.Properties.Resources.message_complete;
            Image pause = TowersOfHanoi.Properties.Resources.message_pause;
            tmr.Enabled = false;
            if (msg == "complete")
            {
                pctPopupMsg.Image = complete;
                pctPopupMsg.Width = scaleme.scaleSize(complete.Width, "w");
                pctPopupMsg.Height = scaleme.scaleSize(complete.Height, "h");
                pctPopupMsg.Top = (pnlPopup.Height - scaleme.scaleSize(complete.Height, "h")) / 2;
                pctPopupMsg.Left = scaleme.scaleSize(150, "w");
                pctPopupMsg.SizeMode = PictureBoxSizeMode.StretchImage;
            }
            else if (msg == "pause")
            {
                pctPopupMsg.Image = pause;
                pctPopupMsg.Width = scaleme.scaleSize(pause.Width, "w");
                pctPopupMsg.Height = scaleme.scaleSize(pause.Height, "h");
                pctPopupMsg.Top = (pnlPopup.Height - scaleme.scaleSize(pause.Height, "h")) / 2;
                pctPopupMsg.Left = scaleme.scaleSize(150, "w");
                pctPopupMsg.SizeMode = PictureBoxSizeMode.StretchImage;
            }
            pnlPopup.Visible = true;
        }
      

    }
}
