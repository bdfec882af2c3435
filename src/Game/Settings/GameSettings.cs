/*
 * Holds the user's game options, reads and writes them as indented JSON in a settings folder, and
 * repairs values that are out of range. Load and Save both call Clamp, so values read from or
 * written to disk stay inside the Min/Max constants and name distinct, defined pegs.
 */
using System.Text.Json;
using TowersOfHanoi.Game.Rules;

namespace TowersOfHanoi.Game.Settings;

public sealed class GameSettings
{
    public const int MinDisks = 2;
    public const int MaxDisks = 16;
    public const int DefaultDisks = 7;
    public const double MinMoveSeconds = 0.01;
    public const double MaxMoveSeconds = 2.0;
    public const double DefaultMoveSeconds = 1.1;

    public const string FileName = "towersofhanoi_settings.json";

    public int DiskCount { get; set; } = DefaultDisks;
    public PegIndex StartPeg { get; set; }
    public PegIndex EndPeg { get; set; } = PegIndex.Right;
    public bool SoundEnabled { get; set; } = true;
    public double MoveSeconds { get; set; } = DefaultMoveSeconds;
    public ColorScheme ColorScheme { get; set; }

    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        WriteIndented = true,
        PropertyNameCaseInsensitive = true,
    };

    public void Clamp()
    {
        DiskCount = Math.Clamp(DiskCount, MinDisks, MaxDisks);
        MoveSeconds = Math.Clamp(MoveSeconds, MinMoveSeconds, MaxMoveSeconds);
        // Undefined enum values read from JSON fall back to defaults. If both pegs match, the end
        // peg moves to the next index, so start 2 gives end 0.
        if (!Enum.IsDefined<PegIndex>(StartPeg)) StartPeg = PegIndex.Left;
        if (!Enum.IsDefined<PegIndex>(EndPeg)) EndPeg = PegIndex.Right;
        if (StartPeg == EndPeg) EndPeg = (PegIndex)(((int)StartPeg + 1) % BoardState.PegCount);
        if (!Enum.IsDefined<ColorScheme>(ColorScheme)) ColorScheme = ColorScheme.Brown;
    }

    public static GameSettings Load(string directory)
    {
        try
        {
            string path = Path.Combine(directory, FileName);
            if (!File.Exists(path)) return new GameSettings();
            // Property names match case-insensitively. A missing file, a null result or any
            // exception, such as malformed JSON or an unreadable file, yields fresh defaults.
            GameSettings? parsed = JsonSerializer.Deserialize<GameSettings>(File.ReadAllText(path), JsonOptions);
            if (parsed is null) return new GameSettings();
            parsed.Clamp();
            return parsed;
        }
        catch
        {
            return new GameSettings();
        }
    }

    public void Save(string directory)
    {
        // Clamp mutates this instance before it is written, and the folder is created if it does
        // not exist.
        Clamp();
        Directory.CreateDirectory(directory);
        File.WriteAllText(Path.Combine(directory, FileName), JsonSerializer.Serialize(this, JsonOptions));
    }

    public static string DefaultDirectory() => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TowersOfHanoi");
}
