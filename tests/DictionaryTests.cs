/*
 * Checks the dictionary embedded in the WPF assembly, the loader's error for a wrong resource
 * name, and that the engine deals each enabled text exactly once in its first round.
 */
using TalkTopicTicker.Core;
using TalkTopicTicker.Wpf;

namespace TalkTopicTicker.Tests;

public sealed class DictionaryTests
{
    // MainWindow loads from its own assembly; ProductInfo lives there too and touches no WPF type.
    private static DictionaryPack LoadShipped() =>
        DictionaryLoader.LoadEmbedded(typeof(ProductInfo).Assembly, ProductInfo.DictionaryResourceName);

    [Fact]
    public void ShippedDictionaryLoadsWithUniqueIds()
    {
        var pack = LoadShipped();

        Assert.NotEmpty(pack.Left);
        Assert.NotEmpty(pack.Right);
        var ids = pack.Left.Concat(pack.Right).Select(entry => entry.Id).ToList();
        // A repeated Id makes the distinct count smaller than the full count.
        Assert.Equal(ids.Count, ids.Distinct(StringComparer.Ordinal).Count());
    }

    [Fact]
    public void UnknownResourceFailsNamingIt()
    {
        var error = Assert.ThrowsAny<Exception>(
            () => DictionaryLoader.LoadEmbedded(typeof(ProductInfo).Assembly, "TalkTopicTicker.Dictionaries.missing.json"));

        Assert.Contains("TalkTopicTicker.Dictionaries.missing.json", error.Message);
    }

    [Fact]
    public void EngineDealsEachEnabledTextOncePerRound()
    {
        var pack = LoadShipped();
        // Indexes up to 5 need at least four left and six right entries in the shipped pack.
        string[] disabledIds = [pack.Left[0].Id, pack.Left[3].Id, pack.Right[1].Id, pack.Right[5].Id];
        var engine = new TickerEngine(pack, disabledIds);

        AssertOneRound(pack.Left, disabledIds, engine.GetNextLeft);
        AssertOneRound(pack.Right, disabledIds, engine.GetNextRight);
    }

    private static void AssertOneRound(List<DictionaryEntry> side, string[] disabledIds, Func<string> next)
    {
        var enabled = side.Where(entry => !disabledIds.Contains(entry.Id)).Select(entry => entry.Text).Order().ToList();

        // Sorting both lists makes the check order-free; drawing exactly the enabled count stays
        // within one round, so a repeat or a disabled text shows as a mismatch.
        var dealt = Enumerable.Range(0, enabled.Count).Select(_ => next()).Order().ToList();

        Assert.Equal(enabled, dealt);
    }
}
