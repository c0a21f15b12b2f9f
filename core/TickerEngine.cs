/*
 * Filters each side of a pack by disabled Id once at construction, then deals texts from a
 * per-side queue; an empty queue is refilled from that side's array after shuffling it in place,
 * so each enabled text appears once per round.
 */
namespace TalkTopicTicker.Core;

/// <summary>
/// Deals the enabled words of each side in a shuffled order, reshuffling once all have been dealt.
/// </summary>
public sealed class TickerEngine
{
    private readonly string[] _leftTexts;
    private readonly string[] _rightTexts;
    private readonly Queue<string> _leftQueue = new();
    private readonly Queue<string> _rightQueue = new();

    public TickerEngine(DictionaryPack pack, IEnumerable<string> disabledEntryIds)
    {
        // Ordinal comparison, so Ids match only exactly, case included.
        var disabled = new HashSet<string>(disabledEntryIds, StringComparer.Ordinal);
        string[] EnabledTexts(List<DictionaryEntry> entries) =>
            entries.Where(entry => !disabled.Contains(entry.Id)).Select(entry => entry.Text).ToArray();
        _leftTexts = EnabledTexts(pack.Left);
        _rightTexts = EnabledTexts(pack.Right);
    }

    public string GetNextLeft() => Deal(_leftTexts, _leftQueue);

    public string GetNextRight() => Deal(_rightTexts, _rightQueue);

    private static string Deal(string[] texts, Queue<string> queue)
    {
        // If every entry of a side is disabled, the refill adds nothing and Dequeue throws
        // InvalidOperationException.
        if (queue.Count == 0)
        {
            Random.Shared.Shuffle(texts);
            foreach (var text in texts)
            {
                queue.Enqueue(text);
            }
        }

        return queue.Dequeue();
    }
}
