namespace Launcher.Contracts.Catalog;

public enum EReleaseChannel
{
    Stable,
    Test,
}

/// <summary>
/// One game of the launcher's catalog, with the channels it can be installed from.
/// </summary>
public sealed class GameCatalogEntry
{
    public string GameId { get; init; } = string.Empty;
    public string DisplayName { get; init; } = string.Empty;
    public string IconImageUrl { get; init; } = string.Empty;
    public string BannerImageUrl { get; init; } = string.Empty;
    public string HomepageUrl { get; init; } = string.Empty;
    public List<EReleaseChannel> AvailableChannels { get; init; } = new();
}
