/*
 * Enumerates the three edition values a build can be identified by.
 */
namespace TalkTopicTicker.Wpf;

public enum ProductEdition
{
    Free,
    Paid,
    DLsiteDemo
}
