/*
 * Holds the user preferences that SettingsService writes as JSON, each starting at a default until
 * a saved value replaces it.
 */
namespace TalkTopicTicker.Wpf.Settings;

public sealed class AppSettings
{
    public double UpdateIntervalSeconds { get; set; } = ProductInfo.DefaultUpdateIntervalSeconds;
    public int DisplayRowCount { get; set; } = 4;
    public string UiLanguage { get; set; } = "ja-JP";
    /// <summary>
    /// Both stay null until a window position is stored.
    /// </summary>
    public double? WindowLeft { get; set; }
    public double? WindowTop { get; set; }
    public List<string> DisabledEntryIds { get; set; } = new();
}
