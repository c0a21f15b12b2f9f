namespace TalkTopicTicker.Core;

/// <summary>
/// Left holds the topic seeds, Right the emotions, reactions, viewpoints and times.
/// </summary>
public sealed class DictionaryPack
{
    public List<DictionaryEntry> Left { get; set; } = new();
    public List<DictionaryEntry> Right { get; set; } = new();
}
