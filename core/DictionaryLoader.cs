using System.Reflection;
using System.Text.Json;

namespace TalkTopicTicker.Core;

public static class DictionaryLoader
{
    /// <summary>
    /// Reads the JSON pack embedded in the given assembly under the given manifest resource name.
    /// </summary>
    public static DictionaryPack LoadEmbedded(Assembly assembly, string resourceName)
    {
        using var stream = assembly.GetManifestResourceStream(resourceName)
            ?? throw new FileNotFoundException($"Embedded dictionary '{resourceName}' was not found in {assembly.GetName().Name}.", resourceName);
        return JsonSerializer.Deserialize<DictionaryPack>(stream)
            ?? throw new InvalidDataException($"Embedded dictionary '{resourceName}' is empty.");
    }
}
