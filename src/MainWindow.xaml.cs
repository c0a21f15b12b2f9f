/*
 * Shows a ticker window in which each visible row pairs a word drawn from a TickerEngine's left
 * side with one from its right side. The constructor loads the persisted AppSettings, adjusts them
 * for the edition, and builds the engine and a DispatcherTimer. Loaded then restores the window
 * position, lays out the rows, fills every slot and starts the timer. Each tick swaps words
 * through a fade. The settings dialog edits the same AppSettings object in place, and Closing
 * stores the position and saves everything.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using TalkTopicTicker.Core;
using TalkTopicTicker.Wpf.Settings;

namespace TalkTopicTicker.Wpf;

public partial class MainWindow : Window
{
    /// <summary>
    /// Not readonly because ApplyExclusionSettings replaces it; every word request goes through
    /// whichever instance is current.
    /// </summary>
    private TickerEngine _engine;
    private readonly DispatcherTimer _timer;
    /// <summary>
    /// A full swap of one slot takes fade-out plus fade-in: 120 ms + 180 ms = 300 ms.
    /// </summary>
    private readonly TimeSpan _fadeOutDuration = TimeSpan.FromMilliseconds(120);
    private readonly TimeSpan _fadeInDuration = TimeSpan.FromMilliseconds(180);
    private readonly AppSettings _settings;
    private readonly SettingsService _settingsService;
    private readonly string _dictionaryResourceName;

    /// <summary>
    /// Starts false and flips on every tick, so the first tick changes only the right column and
    /// the left column changes on every second tick.
    /// </summary>
    private bool _updateAll;
    private bool _isPaused;

    public MainWindow()
    {
        InitializeComponent();

        // The settings name depends on the edition, so each edition loads and saves under its own
        // name.
        _settingsService = new SettingsService(
            ProductInfo.IsDemo ? "TalkTopicTicker-DLsiteDemo" : "TalkTopicTicker");
        _settings = _settingsService.Load();

        // The demo overrides whatever was loaded with two rows and the default interval, and these
        // forced values are what Closing later saves.
        if (ProductInfo.IsDemo)
        {
            _settings.DisplayRowCount = 2;
            _settings.UpdateIntervalSeconds = ProductInfo.DefaultUpdateIntervalSeconds;
        }
        else
        {
            // Keeps a stale or hand-edited row count in range: a saved 7 becomes 5, and a saved 1
            // becomes 2.
            _settings.DisplayRowCount = Math.Clamp(
                _settings.DisplayRowCount,
                ProductInfo.MinDisplayRowCount,
                ProductInfo.MaxDisplayRowCount);
        }

        _dictionaryResourceName = ProductInfo.DictionaryResourceName;
        // Must run after the adjustments above, because CreateEngine reads the disabled entry ids
        // from _settings.
        _engine = CreateEngine();

        _timer = new DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(_settings.UpdateIntervalSeconds)
        };
        _timer.Tick += Timer_Tick;

        Loaded += MainWindow_Loaded;
        Closing += MainWindow_Closing;
    }

    /// <summary>
    /// Reloads the embedded dictionary on every call and returns a fresh engine; the demo ignores
    /// saved exclusions and passes an empty list.
    /// </summary>
    private TickerEngine CreateEngine()
    {
        var pack = DictionaryLoader.LoadEmbedded(typeof(MainWindow).Assembly, _dictionaryResourceName);
        IEnumerable<string> disabledEntryIds = ProductInfo.IsDemo ? [] : _settings.DisabledEntryIds;
        return new TickerEngine(pack, disabledEntryIds);
    }

    private void MainWindow_Loaded(object sender, RoutedEventArgs e)
    {
        Title = ProductInfo.WindowTitle;
        TitleTextBlock.Text = ProductInfo.WindowTitle;
        if (ProductInfo.IsDemo)
        {
            SettingsButton.Visibility = Visibility.Collapsed;
        }
        // The position is restored only when both coordinates were saved; otherwise the default
        // startup location stays.
        if (_settings.WindowLeft is { } left && _settings.WindowTop is { } top)
        {
            Left = left;
            Top = top;
        }
        // Rows are laid out before the first fill, since RefreshAllWords reads the same row count
        // to decide which slots get words.
        ApplyDisplayRowCount();
        RefreshAllWords();
        _timer.Start();
    }

    private void MainWindow_Closing(object? sender, CancelEventArgs e)
    {
        _settings.WindowLeft = Left;
        _settings.WindowTop = Top;
        _settingsService.Save(_settings);
    }

    /// <summary>
    /// While paused the timer is stopped and no words change; the label shows what the next click
    /// will do.
    /// </summary>
    private void PauseButton_Click(object sender, RoutedEventArgs e)
    {
        if (_isPaused)
        {
            _timer.Start();
            PauseButton.Content = "一時停止";
            _isPaused = false;
        }
        else
        {
            _timer.Stop();
            PauseButton.Content = "再開";
            _isPaused = true;
        }
    }

    private void SettingsButton_Click(object sender, RoutedEventArgs e)
    {
        if (ProductInfo.IsDemo)
        {
            return;
        }

        // Remembered so that rows are rebuilt only when the count actually changed.
        var previousRowCount = _settings.DisplayRowCount;
        // The dialog writes into this same settings object and may call ApplyExclusionSettings
        // while still open, before its own result is known.
        var dialog = new SettingsWindow(_settings, _settingsService, _dictionaryResourceName, ApplyExclusionSettings)
        {
            Owner = this
        };

        if (dialog.ShowDialog() == true)
        {
            _timer.Interval = TimeSpan.FromSeconds(_settings.UpdateIntervalSeconds);
            if (previousRowCount != _settings.DisplayRowCount)
            {
                ApplyDisplayRowCount();
                RefreshAllWords();
            }
        }
    }

    /// <summary>
    /// A new engine picks up the updated disabled ids, and every visible slot is refilled from it.
    /// </summary>
    private void ApplyExclusionSettings()
    {
        _engine = CreateEngine();
        RefreshAllWords();
    }

    /// <summary>
    /// Rows three to five are collapsed first and then reopened cumulatively, so lowering the count
    /// hides rows left over from a larger count.
    /// </summary>
    private void ApplyDisplayRowCount()
    {
        ThirdRowDefinition.Height = new GridLength(0);
        FourthRowDefinition.Height = new GridLength(0);
        FifthRowDefinition.Height = new GridLength(0);
        ThirdTopicRow.Visibility = Visibility.Collapsed;
        FourthTopicRow.Visibility = Visibility.Collapsed;
        FifthTopicRow.Visibility = Visibility.Collapsed;

        if (_settings.DisplayRowCount >= 3)
        {
            ThirdRowDefinition.Height = new GridLength(1, GridUnitType.Star);
            ThirdTopicRow.Visibility = Visibility.Visible;
        }

        if (_settings.DisplayRowCount >= 4)
        {
            FourthRowDefinition.Height = new GridLength(1, GridUnitType.Star);
            FourthTopicRow.Visibility = Visibility.Visible;
        }

        if (_settings.DisplayRowCount >= 5)
        {
            FifthRowDefinition.Height = new GridLength(1, GridUnitType.Star);
            FifthTopicRow.Visibility = Visibility.Visible;
        }

        // Each row beyond two adds 28: 125 for two rows, 153 for three, up to 209 for five. Any
        // other count falls back to the four-row height.
        Height = _settings.DisplayRowCount switch
        {
            2 => 125,
            3 => 153,
            4 => 181,
            5 => 209,
            _ => 181
        };
    }

    /// <summary>
    /// Requests two left words and then two right words for the first two rows, then one left-right
    /// pair for each extra row in order.
    /// </summary>
    private void RefreshAllWords()
    {
        FadeWordChange(LeftTopText, _engine.GetNextLeft());
        FadeWordChange(LeftMiddleText, _engine.GetNextLeft());
        FadeWordChange(RightTopText, _engine.GetNextRight());
        FadeWordChange(RightMiddleText, _engine.GetNextRight());
        if (_settings.DisplayRowCount >= 3)
        {
            FadeWordChange(LeftThirdText, _engine.GetNextLeft());
            FadeWordChange(RightThirdText, _engine.GetNextRight());
        }
        if (_settings.DisplayRowCount >= 4)
        {
            FadeWordChange(LeftFourthText, _engine.GetNextLeft());
            FadeWordChange(RightFourthText, _engine.GetNextRight());
        }
        if (_settings.DisplayRowCount >= 5)
        {
            FadeWordChange(LeftFifthText, _engine.GetNextLeft());
            FadeWordChange(RightFifthText, _engine.GetNextRight());
        }
    }

    /// <summary>
    /// Trace with a 3 s interval: tick 1 sees _updateAll false and changes only the right words;
    /// tick 2 changes both columns. Left words therefore stay for 6 s.
    /// </summary>
    private void Timer_Tick(object? sender, EventArgs e)
    {
        FadeWordChange(RightTopText, _engine.GetNextRight());
        FadeWordChange(RightMiddleText, _engine.GetNextRight());
        if (_settings.DisplayRowCount >= 3)
        {
            FadeWordChange(RightThirdText, _engine.GetNextRight());
        }
        if (_settings.DisplayRowCount >= 4)
        {
            FadeWordChange(RightFourthText, _engine.GetNextRight());
        }
        if (_settings.DisplayRowCount >= 5)
        {
            FadeWordChange(RightFifthText, _engine.GetNextRight());
        }

        if (_updateAll)
        {
            FadeWordChange(LeftTopText, _engine.GetNextLeft());
            FadeWordChange(LeftMiddleText, _engine.GetNextLeft());
            if (_settings.DisplayRowCount >= 3)
            {
                FadeWordChange(LeftThirdText, _engine.GetNextLeft());
            }
            if (_settings.DisplayRowCount >= 4)
            {
                FadeWordChange(LeftFourthText, _engine.GetNextLeft());
            }
            if (_settings.DisplayRowCount >= 5)
            {
                FadeWordChange(LeftFifthText, _engine.GetNextLeft());
            }
        }

        _updateAll = !_updateAll;
    }

    /// <summary>
    /// The text changes only when the fade-out completes at zero opacity, and the fade-in starts
    /// from there. newText is captured by the closure, so each call keeps its own word.
    /// </summary>
    private void FadeWordChange(TextBlock textBlock, string newText)
    {
        var fadeOut = new DoubleAnimation
        {
            From = 1,
            To = 0,
            Duration = _fadeOutDuration
        };

        fadeOut.Completed += (_, _) =>
        {
            textBlock.Text = newText;

            var fadeIn = new DoubleAnimation
            {
                From = 0,
                To = 1,
                Duration = _fadeInDuration
            };

            textBlock.BeginAnimation(OpacityProperty, fadeIn);
        };

        textBlock.BeginAnimation(OpacityProperty, fadeOut);
    }

    /// <summary>
    /// DragMove may only be called while the left button is held, hence the pressed check.
    /// </summary>
    private void DragHandle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (e.ButtonState == MouseButtonState.Pressed)
        {
            DragMove();
        }
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
