// Stands in for the app's host, the Windows app platform, which can't run here. It does the
// platform's part and no more: a main-thread dispatcher, the app built by MauiProgram with its
// window open, a size for the board, and commands read one a line in place of a screen:
//   click NAME            a Button on the current page, by x:Name or by Text
//   set NAME VALUE        a Slider's value, a Picker's index, a Switch on|off, by x:Name
//   tap X Y               a tap on the board, in board pixels
//   drag X1 Y1 X2 Y2      a press, a drag and a release on the board
//   wait SECONDS          the frame loop and timers run for that long
//   show                  the current page, its labels' texts, buttons, pickers and switches
//   back                  the platform's back button
//   snapshot FILE         the board's last frame as PNG
using System.Globalization;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using TowersOfHanoi;
using TowersOfHanoi.Views;

namespace HeadlessHost;

public sealed class Host
{
    /// <summary>The board's size in pixels: the playfield of a 480x800 portrait window.</summary>
    public const int BoardWidth = 480, BoardHeight = 560;

    private readonly HostDispatcher _dispatcher = new();

    public Host()
    {
        // A platform always has the local application data folder, where the app saves its settings.
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
        var mauiApp = MauiProgram.CreateMauiApp();
        var app = mauiApp.Services.GetRequiredService<IApplication>();
        var window = (Window)app.CreateWindow(new ActivationState(new MauiContext(mauiApp.Services)));
        Shell = (Shell)window.Page!;
        Shell.CurrentPage.SendAppearing();
        Board = Shell.CurrentPage.GetVisualTreeDescendants().OfType<HanoiBoardView>().Single();
        Board.Arrange(new Rect(0, 0, BoardWidth, BoardHeight));
        Pump(0);
    }

    public Shell Shell { get; }
    public HanoiBoardView Board { get; }
    public Page Page => Shell.CurrentPage;

    /// <summary>Runs one command line; what it shows, or the error, goes to output.</summary>
    public void Run(string line, TextWriter output)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null: break;
                case "click" when w.Length >= 2: Click(string.Join(' ', w[1..])); break;
                case "set" when w.Length == 3: Set(w[1], w[2]); break;
                case "tap" when w.Length == 3:
                    Board.SendTouch(SKTouchAction.Pressed, Point(w[1], w[2]));
                    Board.SendTouch(SKTouchAction.Released, Point(w[1], w[2]));
                    break;
                case "drag" when w.Length == 5: Drag(Point(w[1], w[2]), Point(w[3], w[4])); break;
                case "wait" when w.Length == 2: Pump(Number(w[1])); break;
                case "show" when w.Length == 1: Show(output); break;
                case "snapshot" when w.Length == 2: Snapshot(w[1]); break;
                case "back" when w.Length == 1: Shell.SendBackButtonPressed(); break;
                default: throw new ArgumentException($"unknown command: {line}");
            }
        }
        catch (Exception e) when (e is ArgumentException or FormatException or InvalidOperationException)
        {
            output.WriteLine($"error: {e.Message}");
        }
        Pump(0);
    }

    public void Pump(double seconds) => _dispatcher.Run(TimeSpan.FromSeconds(seconds));

    private void Click(string name)
    {
        var button = Page.FindByName(name) as Button
            ?? Page.GetVisualTreeDescendants().OfType<Button>().FirstOrDefault(b => b.Text == name)
            ?? throw new ArgumentException($"no button {name} on {Page.GetType().Name}");
        if (!button.IsEnabled)
            throw new InvalidOperationException($"{name} is disabled");
        button.SendClicked();
    }

    private void Set(string name, string value)
    {
        switch (Page.FindByName(name))
        {
            case Slider slider: slider.Value = Number(value); break;
            case Picker picker: picker.SelectedIndex = int.Parse(value, CultureInfo.InvariantCulture); break;
            case Switch toggle when value is "on" or "off": toggle.IsToggled = value == "on"; break;
            default: throw new ArgumentException($"no slider, picker or switch {name} to set to {value}");
        }
    }

    private void Drag(SKPoint from, SKPoint to)
    {
        Board.SendTouch(SKTouchAction.Pressed, from);
        const int Steps = 8;
        for (int i = 1; i <= Steps; i++)
            Board.SendTouch(SKTouchAction.Moved, from + new SKPoint((to.X - from.X) * i / Steps, (to.Y - from.Y) * i / Steps));
        Board.SendTouch(SKTouchAction.Released, to);
    }

    private void Show(TextWriter output)
    {
        output.WriteLine($"page {Page.GetType().Name}");
        foreach (var element in Page.GetVisualTreeDescendants())
        {
            if (element is Label { Text.Length: > 0 } label)
                output.WriteLine($"  {label.Text}");
            else if (element is Button button)
                output.WriteLine($"  [{button.Text}]{(button.IsEnabled ? "" : " disabled")}");
            else if (element is Picker picker)
                output.WriteLine($"  {picker.Title}: {picker.SelectedItem}");
            else if (element is Switch toggle)
                output.WriteLine($"  switch {(toggle.IsToggled ? "on" : "off")}");
        }
    }

    private void Snapshot(string file)
    {
        var frame = Board.LastFrame ?? throw new InvalidOperationException("the board has no frame yet");
        using var png = frame.Encode(SKEncodedImageFormat.Png, 100);
        File.WriteAllBytes(file, png.ToArray());
    }

    private static SKPoint Point(string x, string y) => new((float)Number(x), (float)Number(y));

    private static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);
}
