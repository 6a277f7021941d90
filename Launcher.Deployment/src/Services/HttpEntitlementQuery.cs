using System.Net.Http.Json;
using BRITEVEX.Backend.Contracts;

namespace Launcher.Deployment.Services;

public interface IEntitlementQuery
{
    Task<IReadOnlyList<string>> GetOwnedGameIdsAsync(long userId);
}

/// <summary>
/// Reads the user's entitlements from the account service and gives the ids of the games they cover.
/// </summary>
public sealed class HttpEntitlementQuery : IEntitlementQuery
{
    private readonly HttpClient _http;
    private readonly DeploymentOptions _options;

    public HttpEntitlementQuery(HttpClient http, DeploymentOptions options)
    {
        _http = http;
        _options = options;
    }

    public async Task<IReadOnlyList<string>> GetOwnedGameIdsAsync(long userId)
    {
        var records = await _http.GetFromJsonAsync<EntitlementRecord[]>($"{_options.AccountServiceBaseUrl}/entitlements/{userId}", DeploymentJson.Options);
        return records!.Select(r => r.GameId).ToList();
    }
}
