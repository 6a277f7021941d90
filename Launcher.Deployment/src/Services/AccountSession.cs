/*
 * The signed-in user's id and display name, as a sign-in returns them.
 */
namespace Launcher.Deployment.Services;

public sealed record AccountSession(long UserId, string UserName);
