/*
 * Reads and writes AppSettings as indented JSON in settings.json under a folder in the local
 * application data directory. The constructor creates that folder up front, so Save can write
 * without checking for it. Load falls back to defaults when the file is absent, unreadable or
 * malformed, or when it holds JSON null.
 */
using System.IO;
using System.Text.Json;

namespace TalkTopicTicker.Wpf.Settings;

public sealed class SettingsService
{
    private readonly string _settingsPath;

    public SettingsService(string settingsDirectoryName = "TalkTopicTicker")
    {
        var baseDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), settingsDirectoryName);
        Directory.CreateDirectory(baseDir);
        _settingsPath = Path.Combine(baseDir, "settings.json");
    }

    public AppSettings Load()
    {
        if (!File.Exists(_settingsPath))
        {
            return new AppSettings();
        }

        try
        {
            var json = File.ReadAllText(_settingsPath);
            return JsonSerializer.Deserialize<AppSettings>(json) ?? new AppSettings();
        }
        catch
        {
            // Any read or parse error yields defaults instead of reaching the caller.
            return new AppSettings();
        }
    }

    public void Save(AppSettings settings)
    {
        var options = new JsonSerializerOptions { WriteIndented = true };
        var json = JsonSerializer.Serialize(settings, options);
        // Overwrites the whole file, and unlike Load it lets write errors reach the caller.
        File.WriteAllText(_settingsPath, json);
    }
}
