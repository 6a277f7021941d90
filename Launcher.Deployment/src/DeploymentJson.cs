using System.Text.Json;

namespace Launcher.Deployment;

/// <summary>
/// One set of JSON options for the settings file and every HTTP body.
/// </summary>
public static class DeploymentJson
{
    public static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web);
}
