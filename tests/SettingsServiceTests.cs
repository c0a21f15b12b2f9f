/*
 * Gives each test instance its own folder under local application data, builds a SettingsService
 * on that folder name, and deletes the folder on disposal; one test round-trips a fully set
 * AppSettings through Save and Load, the other expects defaults with no file and with unparsable
 * JSON.
 */
using System.IO;
using TalkTopicTicker.Wpf.Settings;

namespace TalkTopicTicker.Tests;

public sealed class SettingsServiceTests : IDisposable
{
    /// <summary>
    /// The "N" format gives 32 hex digits without hyphens, so repeated or parallel runs do not
    /// share a folder.
    /// </summary>
    private readonly string _directoryName = "TalkTopicTicker-Tests-" + Guid.NewGuid().ToString("N");
    private readonly SettingsService _service;
    private readonly string _settingsPath;

    public SettingsServiceTests()
    {
        _service = new SettingsService(_directoryName);
        _settingsPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), _directoryName, "settings.json");
    }

    public void Dispose() => Directory.Delete(Path.GetDirectoryName(_settingsPath)!, recursive: true);

    [Fact]
    public void SaveThenLoadGivesBackTheValues()
    {
        _service.Save(new AppSettings
        {
            UpdateIntervalSeconds = 7.0,
            DisplayRowCount = 5,
            WindowLeft = 12.5,
            WindowTop = 40,
            DisabledEntryIds = ["L02", "R07"]
        });

        var loaded = _service.Load();

        Assert.Equal(7.0, loaded.UpdateIntervalSeconds);
        Assert.Equal(5, loaded.DisplayRowCount);
        Assert.Equal(12.5, loaded.WindowLeft);
        Assert.Equal(40, loaded.WindowTop);
        Assert.Equal(["L02", "R07"], loaded.DisabledEntryIds);
    }

    [Fact]
    public void MissingOrBrokenFileLoadsDefaults()
    {
        AssertDefaults(_service.Load());

        // File.WriteAllText does not create directories, so this relies on the folder already
        // existing at this point.
        File.WriteAllText(_settingsPath, "not json {");
        AssertDefaults(_service.Load());
    }

    private static void AssertDefaults(AppSettings settings)
    {
        Assert.Equal(3.0, settings.UpdateIntervalSeconds);
        Assert.Equal(4, settings.DisplayRowCount);
        Assert.Null(settings.WindowLeft);
        Assert.Empty(settings.DisabledEntryIds);
    }
}
