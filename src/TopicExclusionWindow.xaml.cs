/*
 * Shows a checkbox for every left and right dictionary entry so the user can switch entries on or
 * off, then writes the unchecked ids back into the shared settings. Each side keeps two
 * collections: a map from id to checkbox, used for bulk toggling and saving, and a list in panel
 * order, used for shift-click ranges. Each click records that box's index for its side. A later
 * shift-click copies the clicked box's new state onto every box between it and the previous one.
 * Save refuses to close until each side has at least one checked entry, then persists the settings
 * and closes with a true dialog result.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Linq;
using System.Collections.Generic;
using TalkTopicTicker.Core;
using TalkTopicTicker.Wpf.Settings;

namespace TalkTopicTicker.Wpf;

public partial class TopicExclusionWindow : Window
{
    private readonly DictionaryPack _dictionary;
    private readonly AppSettings _settings;
    private readonly SettingsService _settingsService;
    private readonly Dictionary<string, CheckBox> _leftCheckBoxes = new(StringComparer.Ordinal);
    private readonly Dictionary<string, CheckBox> _rightCheckBoxes = new(StringComparer.Ordinal);
    private readonly List<CheckBox> _leftCheckBoxList = new();
    private readonly List<CheckBox> _rightCheckBoxList = new();
    /// <summary>
    /// Index of the last clicked box on each side. It is null until the first click, so a first
    /// shift-click changes only the box clicked.
    /// </summary>
    private int? _lastLeftIndex;
    private int? _lastRightIndex;

    public TopicExclusionWindow(DictionaryPack dictionary, AppSettings settings, SettingsService settingsService)
    {
        InitializeComponent();
        _dictionary = dictionary;
        _settings = settings;
        _settingsService = settingsService;

        BuildEntryList(_dictionary.Left, LeftItemsPanel, _leftCheckBoxes, _leftCheckBoxList, isLeft: true);
        BuildEntryList(_dictionary.Right, RightItemsPanel, _rightCheckBoxes, _rightCheckBoxList, isLeft: false);
    }

    private void BuildEntryList(
        IEnumerable<DictionaryEntry> entries,
        Panel panel,
        Dictionary<string, CheckBox> checkBoxes,
        List<CheckBox> checkBoxList,
        bool isLeft)
    {
        // Ids saved as disabled start unchecked. Every other id starts checked, including ids that
        // are not yet in the saved list.
        var disabled = new HashSet<string>(_settings.DisabledEntryIds, StringComparer.Ordinal);
        foreach (var entry in entries)
        {
            var enabled = !disabled.Contains(entry.Id);
            var checkBox = new CheckBox
            {
                Content = entry.Text,
                IsChecked = enabled,
                Margin = new Thickness(2, 4, 2, 4),
                FontSize = 14,
                Tag = entry.Id
            };
            // Click is raised after the box has toggled, so the handler reads the box's new state.
            checkBox.Click += (_, _) => HandleCheckBoxClick(checkBox, checkBoxList, isLeft);
            panel.Children.Add(checkBox);
            // Add throws if two entries on one side share an id.
            checkBoxes.Add(entry.Id, checkBox);
            checkBoxList.Add(checkBox);
        }
    }

    private void HandleCheckBoxClick(CheckBox clickedCheckBox, List<CheckBox> checkBoxList, bool isLeft)
    {
        var currentIndex = checkBoxList.IndexOf(clickedCheckBox);
        if (currentIndex < 0)
        {
            return;
        }

        var lastIndex = isLeft ? _lastLeftIndex : _lastRightIndex;
        // For example, with the last click at index 2, a shift-click at index 5 that checks its
        // box leaves boxes 2 through 5 all checked.
        if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) && lastIndex.HasValue)
        {
            var start = Math.Min(lastIndex.Value, currentIndex);
            var end = Math.Max(lastIndex.Value, currentIndex);
            var state = clickedCheckBox.IsChecked == true;
            for (var i = start; i <= end; i++)
            {
                checkBoxList[i].IsChecked = state;
            }
        }

        // The anchor moves on every click, shifted or not, so the next range starts from the
        // latest box.
        if (isLeft)
        {
            _lastLeftIndex = currentIndex;
        }
        else
        {
            _lastRightIndex = currentIndex;
        }
    }

    private void LeftAllOnButton_Click(object sender, RoutedEventArgs e) => SetAllCheckBoxes(_leftCheckBoxes, true);
    private void LeftAllOffButton_Click(object sender, RoutedEventArgs e) => SetAllCheckBoxes(_leftCheckBoxes, false);
    private void RightAllOnButton_Click(object sender, RoutedEventArgs e) => SetAllCheckBoxes(_rightCheckBoxes, true);
    private void RightAllOffButton_Click(object sender, RoutedEventArgs e) => SetAllCheckBoxes(_rightCheckBoxes, false);

    /// <summary>
    /// Setting IsChecked here does not raise Click, so the shift-click anchors stay where they
    /// were.
    /// </summary>
    private static void SetAllCheckBoxes(Dictionary<string, CheckBox> checkBoxes, bool isChecked)
    {
        foreach (var checkBox in checkBoxes.Values)
        {
            checkBox.IsChecked = isChecked;
        }
    }

    private void SaveButton_Click(object sender, RoutedEventArgs e)
    {
        var enabledLeftCount = _leftCheckBoxes.Values.Count(checkBox => checkBox.IsChecked == true);
        var enabledRightCount = _rightCheckBoxes.Values.Count(checkBox => checkBox.IsChecked == true);
        // Each side must keep at least one enabled entry, otherwise the dialog shows a message and
        // stays open.
        if (enabledLeftCount == 0)
        {
            MessageBox.Show(this, "「発想の種」は最低1項目を有効にしてください。", "TalkTopicTicker", MessageBoxButton.OK, MessageBoxImage.Information);
            return;
        }

        if (enabledRightCount == 0)
        {
            MessageBox.Show(this, "「感情・反応・視点・時間」は最低1項目を有効にしてください。", "TalkTopicTicker", MessageBoxButton.OK, MessageBoxImage.Information);
            return;
        }

        // Replaces the whole list with the ids unchecked in this window, so saved ids that match
        // no entry on either side are dropped.
        _settings.DisabledEntryIds = _leftCheckBoxes
            .Concat(_rightCheckBoxes)
            .Where(pair => pair.Value.IsChecked != true)
            .Select(pair => pair.Key)
            .ToList();
        // The settings object is shared with the caller, so it also sees the new list in memory.
        _settingsService.Save(_settings);
        DialogResult = true;
        Close();
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        // Settings are left untouched, since only the save handler writes them.
        DialogResult = false;
        Close();
    }
}
