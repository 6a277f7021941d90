/*
 * Defines a manifest as relative file paths with SHA-256 hex strings and reads it as JSON from
 * ContentBaseUrl/gameId/channel/manifest.json, with the channel written as its enum name.
 */
using System.Net.Http.Json;
using Launcher.Contracts.Catalog;

namespace Launcher.Deployment.Services;

public sealed record ManifestFile(string Path, string Sha256);

public sealed record GameManifest(IReadOnlyList<ManifestFile> Files);

public interface IManifestService
{
    Task<GameManifest> GetManifestAsync(string gameId, EReleaseChannel channel);
}

/// <summary>
/// Fetches a game's file list for one channel from the content server.
/// </summary>
public sealed class ManifestService : IManifestService
{
    private readonly HttpClient _http;
    private readonly DeploymentOptions _options;

    public ManifestService(HttpClient http, DeploymentOptions options)
    {
        _http = http;
        _options = options;
    }

    public async Task<GameManifest> GetManifestAsync(string gameId, EReleaseChannel channel)
    {
        // A non-success status throws HttpRequestException, whose message names the status, such
        // as 404.
        var manifest = await _http.GetFromJsonAsync<GameManifest>($"{_options.ContentBaseUrl}/{gameId}/{channel}/manifest.json", DeploymentJson.Options);
        return manifest!;
    }
}
