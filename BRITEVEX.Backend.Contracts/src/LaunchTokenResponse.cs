/*
 * Immutable reply carrying a user's id and name, an identity token, and its expiry as text.
 */
namespace BRITEVEX.Backend.Contracts;

public sealed record LaunchTokenResponse(long UserId, string UserName, string IdentityToken, string ExpiresAtUtc);
