namespace TalkTopicTicker.Core;

/// <summary>
/// One word of a dictionary column; Id is unique across both columns of a pack.
/// </summary>
public sealed class DictionaryEntry
{
    public string Id { get; set; } = "";
    public string Text { get; set; } = "";
}
