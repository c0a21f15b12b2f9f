/*
 * Edits the update interval and row count of the AppSettings object it is given, and opens the
 * topic exclusion dialog. Choices come from fixed option arrays whose indexes match the combo box
 * items. Save writes the selected values into the shared settings, persists them and returns true
 * to the caller. Exclusion changes are reported at once through the exclusionsChanged callback.
 */
using System.Linq;
using System.Windows;
using TalkTopicTicker.Core;
using TalkTopicTicker.Wpf.Settings;

namespace TalkTopicTicker.Wpf;

public partial class SettingsWindow : Window
{
    private readonly AppSettings _settings;
    private readonly SettingsService _settingsService;
    private readonly string _dictionaryResourceName;
    private readonly Action _exclusionsChanged;
    /// <summary>
    /// The order matches the combo box indexes; index 4 is 3.0 s, the fallback selection.
    /// </summary>
    private readonly double[] _intervalOptions =
    [
        1.0,
        1.5,
        2.0,
        2.5,
        3.0,
        3.5,
        4.0,
        5.0,
        6.0,
        7.0,
        8.0,
        10.0,
        12.0,
        15.0,
        20.0
    ];
    private readonly int[] _rowCountOptions;

    public SettingsWindow(AppSettings settings, SettingsService settingsService, string dictionaryResourceName, Action exclusionsChanged)
    {
        InitializeComponent();

        _settings = settings;
        _settingsService = settingsService;
        _dictionaryResourceName = dictionaryResourceName;
        _exclusionsChanged = exclusionsChanged;
        // Range(3, Max - 2) yields 3, 4 and 5 in the full edition. Two rows is never offered, so a
        // saved count of 2 falls back to selecting 4.
        _rowCountOptions = Enumerable.Range(3, ProductInfo.MaxDisplayRowCount - 2).ToArray();

        foreach (var option in _intervalOptions)
        {
            // The 0.# format drops a zero fraction: 2.0 shows as 2, and 1.5 as 1.5.
            IntervalComboBox.Items.Add($"{option:0.#} 秒");
        }

        // Needs an exact double match; a saved value that is not in the list selects 3.0 s.
        var currentIndex = Array.IndexOf(_intervalOptions, _settings.UpdateIntervalSeconds);
        IntervalComboBox.SelectedIndex = currentIndex >= 0 ? currentIndex : 4;

        foreach (var option in _rowCountOptions)
        {
            RowCountComboBox.Items.Add($"{option} 行");
        }

        var currentRowIndex = Array.IndexOf(_rowCountOptions, _settings.DisplayRowCount);
        RowCountComboBox.SelectedIndex = currentRowIndex >= 0
            ? currentRowIndex
            : Array.IndexOf(_rowCountOptions, 4);
    }

    private void TopicExclusionButton_Click(object sender, RoutedEventArgs e)
    {
        var pack = DictionaryLoader.LoadEmbedded(typeof(SettingsWindow).Assembly, _dictionaryResourceName);
        var dlg = new TopicExclusionWindow(pack, _settings, _settingsService)
        {
            Owner = this
        };

        if (dlg.ShowDialog() == true)
        {
            // Fires as soon as exclusions are confirmed, even if this dialog is later cancelled.
            _exclusionsChanged();
        }
    }

    private void SaveButton_Click(object sender, RoutedEventArgs e)
    {
        if (IntervalComboBox.SelectedIndex < 0)
        {
            return;
        }

        if (RowCountComboBox.SelectedIndex < 0)
        {
            return;
        }

        // Writes into the shared object that the main window reads after ShowDialog returns true.
        _settings.UpdateIntervalSeconds = _intervalOptions[IntervalComboBox.SelectedIndex];
        _settings.DisplayRowCount = _rowCountOptions[RowCountComboBox.SelectedIndex];
        _settingsService.Save(_settings);
        DialogResult = true;
        Close();
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }
}
