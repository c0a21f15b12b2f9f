/*
 * Gathers the edition-dependent values: Edition is a compile-time constant, and the other members
 * either derive from it or are shared by both editions.
 */
using TalkTopicTicker.Core;

namespace TalkTopicTicker.Wpf;

/// <summary>
/// WPF 版のビルド別 (商用 / DLsite体験版) 情報を一箇所に集約する。
///
/// 差分は <see cref="Edition"/> と、それに伴う定数値のみ。
/// </summary>
public static class ProductInfo
{
    public const ProductEdition Edition = ProductEdition.DLsiteDemo;

    public static bool IsDemo => Edition == ProductEdition.DLsiteDemo;

    public static int MinDisplayRowCount => 2;

    /// <summary>
    /// The demo allows exactly two rows.
    /// </summary>
    public static int MaxDisplayRowCount => IsDemo ? 2 : 5;

    public static double DefaultUpdateIntervalSeconds => 3.0;

    public static string WindowTitle => IsDemo
        ? "喋ろ！TalkTopicTicker 体験版"
        : "喋ろ！TalkTopicTicker";

    public const string DictionaryResourceName = "TalkTopicTicker.Dictionaries.ja.demo.json";
}
