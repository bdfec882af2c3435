/*
 * Drives the classic WinForms game through its forms, reading private fields by reflection and
 * tapping by calling Control.OnClick directly. Each test starts with no scores file: the
 * constructor sets the real one aside, and Dispose restores it and disposes forms left open. Most
 * tests Show forms without a message loop, so taps run synchronously. RunProgram instead calls the
 * entry point and acts from Application.Idle once the start menu appears. Pump runs the loop where
 * a timer must fire.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TowersOfHanoi;
using Xunit;

// WinForms under Mono wants one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The classic game's jobs driven through its forms as the program joins them, then the
/// rules they rest on. Taps raise the private pictures' and towers' Click events.
/// </summary>
public class ClassicGameTests : IDisposable
{
    readonly string savedScores;

    public ClassicGameTests()
    {
        // The real scores file is kept aside and put back afterwards.
        savedScores = File.Exists(frmWallOfFame.scoreFile) ? File.ReadAllText(frmWallOfFame.scoreFile) : null;
        File.Delete(frmWallOfFame.scoreFile);
    }

    public void Dispose()
    {
        // Copied first, since disposing a form removes it from OpenForms during the enumeration.
        foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Dispose();
        File.Delete(frmWallOfFame.scoreFile);
        if (savedScores != null) File.WriteAllText(frmWallOfFame.scoreFile, savedScores);
    }

    static T Get<T>(object o, string field) =>
        (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

    static void Tap(object o, string field) => Tap(Get<Control>(o, field));

    /// <summary>
    /// Raises Click through the protected OnClick, needing neither a visible window nor a message
    /// loop.
    /// </summary>
    static void Tap(Control c) =>
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });

    /// <summary>
    /// The most recently opened form of that type, or null if none is open.
    /// </summary>
    static T Open<T>() where T : Form => Application.OpenForms.OfType<T>().LastOrDefault();

    /// <summary>
    /// Runs the message loop in 20 ms steps until the condition holds or ms milliseconds pass, then
    /// checks once more, so a late success still counts.
    /// </summary>
    static bool Pump(Func<bool> until, int ms)
    {
        var clock = Stopwatch.StartNew();
        while (!until() && clock.ElapsedMilliseconds < ms) { Application.DoEvents(); Thread.Sleep(20); }
        return until();
    }

    /// <summary>
    /// Images are told apart by the colour of their top-left pixel alone.
    /// </summary>
    static int Pixel(Image image) => ((Bitmap)image).GetPixel(0, 0).ToArgb();

    /// <summary>Moves n discs by tower clicks, the classic recursion.</summary>
    static void Move(frmHanoi game, int n, int from, int to, int via)
    {
        // For n discs: n-1 onto the spare tower, the largest moved by a pick tap and a drop tap,
        // then n-1 onto it; 3 discs take 7 moves.
        if (n == 0) return;
        Move(game, n - 1, from, via, to);
        Tap(game, "toren" + from);
        Tap(game, "toren" + to);
        Move(game, n - 1, via, to, from);
    }

    /// <summary>
    /// Mono's sound player can crash on clicks that overlap, so only the sound toggle test keeps
    /// sound on.
    /// </summary>
    static frmStart Menu(bool sound = false)
    {
        var start = new frmStart();
        start.Show();
        // The menu opens with sound on, so one tap mutes it.
        if (!sound) Tap(start, "pctSound");
        return start;
    }

    static frmHanoi NewGame(frmStart start)
    {
        Tap(start, "pctnew");
        Tap(Open<frmGamemode>(), "pctnew");
        return Open<frmHanoi>();
    }

    static string Shown(clsEindScore panel) => Get<string>(panel, "score");

    static void RunProgram(Action<frmStart> onMenu)
    {
        frmStart seen = null;
        bool timedOut = false;
        // If the program has not ended within ten seconds, the guard closes the start form it saw,
        // ending Main's loop so the test fails instead of hanging.
        var guard = new System.Windows.Forms.Timer { Interval = 10000 };
        guard.Tick += (s, e) => { timedOut = true; seen?.Close(); };
        guard.Start();
        EventHandler idle = (s, e) =>
        {
            // Idle fires repeatedly; onMenu runs only on the first idle after the start form is
            // open.
            if (seen != null || (seen = Open<frmStart>()) == null) return;
            onMenu(seen);
        };
        Application.Idle += idle;
        try { typeof(frmStart).Assembly.EntryPoint.Invoke(null, null); }
        finally { Application.Idle -= idle; guard.Dispose(); }
        Assert.NotNull(seen);
        Assert.False(timedOut, "the program did not end");
    }

    [Fact]
    public void Main_opens_the_start_menu()
    {
        int items = 0;
        RunProgram(start =>
        {
            // A menu picture counts if it is visible and sits directly on the start form.
            items = new[] { "pctnew", "pctinstr", "pcthigh", "pctquit", "pctSound" }
                .Count(name => Get<PictureBox>(start, name).Visible && start.Controls.Contains(Get<Control>(start, name)));
            Assert.True(start.Visible);
            start.Close();
        });
        Assert.Equal(5, items);
    }

    [Fact]
    public void Sound_toggle_flips_its_picture_and_reaches_a_game_opened_later()
    {
        var start = Menu(true);
        var toggle = Get<PictureBox>(start, "pctSound");
        Tap(toggle);
        Assert.Equal(Pixel(TowersOfHanoi.Properties.Resources.soundoff), Pixel(toggle.Image));
        var silent = Get<clsSound>(NewGame(start), "snd");
        Assert.False(Get<bool>(silent, "soundEnabled"));

        Tap(toggle);
        Assert.Equal(Pixel(TowersOfHanoi.Properties.Resources.soundon), Pixel(toggle.Image));
        var clicking = Get<clsSound>(NewGame(start), "snd");
        Assert.True(Get<bool>(clicking, "soundEnabled"));
        Assert.True(Get<bool>(clicking, "FxAvailable"), "sound/pop.wav beside the executable");
    }

    [Fact]
    public void Instructions_tap_starts_the_slideshow_and_a_later_tap_closes_it()
    {
        var start = Menu();
        Tap(start, "pctinstr");
        var instr = Open<frmInstructions>();
        var picture = Get<PictureBox>(instr, "pctBG");
        Assert.Equal(Pixel(TowersOfHanoi.Properties.Resources.instruction), Pixel(picture.Image));
        Tap(picture);
        // The slideshow advances on a timer, so the message loop must run before the first slide
        // shows.
        Assert.True(Pump(() => Get<int>(instr, "countTutorNr") == 1, 3000), "first slide after a second");
        Assert.Equal(Pixel(TowersOfHanoi.Properties.Resources.tutor1), Pixel(picture.Image));
        Tap(picture);
        Assert.True(instr.IsDisposed);
        Assert.False(Get<System.Windows.Forms.Timer>(instr, "tmr").Enabled, "the slideshow stops with its form");
    }

    [Fact]
    public void New_game_plays_all_eight_levels_then_shows_the_final_score()
    {
        var game = NewGame(Menu());
        var popup = Get<Panel>(game, "pnlPopup");
        Assert.Equal(Screen.PrimaryScreen.WorkingArea.Size, Get<PictureBox>(game, "pctBg").Size);
        for (int level = 1; level <= 8; level++)
        {
            // Level n starts with n+2 discs on tower 1, from 3 at level 1 to 10 at level 8; zero
            // marks an empty slot.
            Assert.Equal(level + 2, Get<int[]>(game, "stok1").Count(d => d != 0));
            Move(game, level + 2, 1, 3, 2);
            // After the last level there is no popup: the game closes itself and opens the final
            // score.
            if (level == 8) break;
            Assert.True(popup.Visible, "complete popup after level " + level);
            Assert.False(game.HorizontalScroll.Visible || game.VerticalScroll.Visible, "the form fits its client area");
            Tap(game, "pctPopupOk");
            Assert.False(popup.Visible);
        }
        Assert.True(game.IsDisposed);
        var won = Open<frmGewonnen>();
        Assert.Equal(Get<int>(game, "score").ToString(), Shown(Get<clsEindScore>(won, "eindScore")));
        Tap(won, "pctbg");
        Assert.True(won.IsDisposed);
    }

    [Fact]
    public void Training_plays_the_chosen_level_only_and_closes_when_solved()
    {
        Tap(Menu(), "pctnew");
        // Laid out for the maximized window, not the design size.
        Assert.Equal(Screen.PrimaryScreen.WorkingArea.Size, Get<PictureBox>(Open<frmGamemode>(), "pctbg").Size);
        Tap(Open<frmGamemode>(), "pcttraining");
        Tap(Open<frmLevelSelect>(), "pct3");
        var game = Open<frmHanoi>();
        // The array lists discs bottom first, so the largest, 10, is at index 0.
        Assert.Equal(new[] { 10, 9, 8, 7, 6 }, Get<int[]>(game, "stok1").Take(5));
        Move(game, 5, 1, 3, 2);
        Assert.True(game.IsDisposed);
        Assert.False(Get<System.Windows.Forms.Timer>(game, "tmr").Enabled, "the clock stops with its form");
        Assert.Null(Open<frmGewonnen>());
    }

    [Fact]
    public void Close_button_charges_the_penalty_and_shows_the_score()
    {
        var game = NewGame(Menu());
        Tap(game, "toren1");
        Tap(game, "toren2");
        Tap(game, "pctClose");
        Assert.True(game.IsDisposed);
        // Level 1 bonus 1000, one step charged 8 (no second has ticked without a message loop).
        Assert.Equal("992", Shown(Get<clsEindScore>(Open<frmGewonnen>(), "eindScore")));
    }

    [Fact]
    public void High_scores_show_the_stored_scores_best_first_from_the_right()
    {
        // Each frmGewonnen saves its score while it is constructed, so disposing it at once still
        // leaves 300, 900 and 500 in the file.
        foreach (int score in new[] { 300, 900, 500 }) new frmGewonnen(score).Dispose();
        var start = Menu();
        Tap(start, "pcthigh");
        var fame = Open<frmWallOfFame>();
        var shown = fame.Controls.OfType<clsEindScore>().OrderByDescending(p => p.Left).Select(Shown);
        Assert.Equal(new[] { "900", "500", "300" }, shown);
        Tap(fame, "pctbg");
        Assert.True(fame.IsDisposed);
    }

    [Fact]
    public void Quit_shows_the_closing_screen_which_ends_the_program()
    {
        frmEnding ending = null;
        // The tap opens frmEnding, whose timer later closes it and the start form inside Main's
        // loop, letting RunProgram return.
        RunProgram(start => { Tap(start, "pctquit"); ending = Open<frmEnding>(); });
        Assert.NotNull(ending);
        Assert.True(ending.IsDisposed);
    }

    [Fact]
    public void A_larger_disc_is_refused_and_stays_held_until_a_legal_drop()
    {
        var game = NewGame(Menu());
        int[] stok2 = Get<int[]>(game, "stok2"), stok3 = Get<int[]>(game, "stok3");
        Tap(game, "toren1"); Tap(game, "toren3");    // 8 onto tower 3
        Tap(game, "toren1"); Tap(game, "toren3");    // 9 onto 8: refused
        Assert.Equal(new[] { 8, 0 }, stok3.Take(2));
        // The refused disc stays picked: tempBlockNr keeps it and action stays "set" until a legal
        // drop sets it back to "get".
        Assert.Equal(9, Get<int>(game, "tempBlockNr"));
        Assert.Equal("set", Get<string>(game, "action"));
        Tap(game, "toren2");
        Assert.Equal(9, stok2[0]);
        Assert.Equal("get", Get<string>(game, "action"));
    }

    [Fact]
    public void A_finished_level_adds_its_bonus_less_the_steps_and_starts_the_next_after_OK()
    {
        var game = NewGame(Menu());
        var score = Get<clsScore>(game, "scoreObject");
        Move(game, 3, 1, 3, 2);
        // 1000 at the start and 1000 at the finish of level 1, less 7 steps * 8.
        Assert.Equal("1944", Get<string>(score, "score"));
        Assert.Equal(2, Get<int>(game, "level"));
        Tap(game, "pctPopupOk");
        Assert.Equal(new[] { 10, 9, 8, 7, 0 }, Get<int[]>(game, "stok1").Take(5));
        Assert.Equal(0, Get<int[]>(game, "stok3")[0]);
        // Level 2 charges only its own 15 steps * 7, and closing after it charges nothing again.
        Move(game, 4, 1, 3, 2);
        // 5839 is 1944 + 4000 - 105, so level 2 brings 4000 in bonuses.
        Assert.Equal("5839", Get<string>(score, "score"));
        Tap(game, "pctPopupOk");
        Tap(game, "pctClose");
        // 8839 is 3000 above 5839, added by OK and close with no step of level 3 charged.
        Assert.Equal("8839", Shown(Get<clsEindScore>(Open<frmGewonnen>(), "eindScore")));
    }

    [Fact]
    public void The_scores_file_keeps_the_five_best_best_first()
    {
        foreach (int score in new[] { 40, 70, -5, 100, 10, 70 }) new frmGewonnen(score).Dispose();
        // Six scores, five kept: -5 drops out and both 70s stay.
        Assert.Equal(new[] { "100", "70", "70", "40", "10" }, File.ReadAllLines(frmWallOfFame.scoreFile));
    }
}
