/*
 * Sends each sign-in mode to the account service as a JSON POST and turns the reply into an
 * AccountSession. Password login, registration and guest login all go through PostAsync, which
 * builds the URL as AccountServiceBaseUrl + /accounts/ + route, so they share one error path and
 * one reply shape, IdentityRecord.
 */
using System.Net.Http.Json;
using BRITEVEX.Backend.Contracts;

namespace Launcher.Deployment.Services;

public interface IBackendAccountClient
{
    Task<AccountSession> LoginWithPasswordAsync(string loginId, string password);
    Task<AccountSession> RegisterAsync(string loginId, string password, string? displayName);
    Task<AccountSession> LoginAsync(string identifyCode);
}

/// <summary>
/// Signs in through the account service. A refusal throws with the server's text as the message.
/// </summary>
public sealed class HttpBackendAccountClient : IBackendAccountClient
{
    private readonly HttpClient _http;
    private readonly DeploymentOptions _options;

    public HttpBackendAccountClient(HttpClient http, DeploymentOptions options)
    {
        _http = http;
        _options = options;
    }

    public Task<AccountSession> LoginWithPasswordAsync(string loginId, string password) =>
        PostAsync("login", new { loginId, password });

    /// <summary>
    /// With the web JSON defaults the body keys are camelCase, and a null displayName is still
    /// sent, as null.
    /// </summary>
    public Task<AccountSession> RegisterAsync(string loginId, string password, string? displayName) =>
        PostAsync("register", new { loginId, password, displayName });

    public Task<AccountSession> LoginAsync(string identifyCode) =>
        PostAsync("guest", new { identifyCode });

    private async Task<AccountSession> PostAsync(string route, object body)
    {
        using var response = await _http.PostAsJsonAsync($"{_options.AccountServiceBaseUrl}/accounts/{route}", body, DeploymentJson.Options);
        if (!response.IsSuccessStatusCode)
        {
            // Any status outside the 2xx range ends here; the body is read before the using
            // declaration disposes the response.
            throw new InvalidOperationException(await response.Content.ReadAsStringAsync());
        }

        var identity = await response.Content.ReadFromJsonAsync<IdentityRecord>(DeploymentJson.Options);
        // A reply body of JSON null leaves identity null, so this line throws
        // NullReferenceException.
        return new AccountSession(identity!.UserId, identity.UserName);
    }
}
