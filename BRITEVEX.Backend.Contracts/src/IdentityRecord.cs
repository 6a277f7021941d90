/*
 * Immutable record pairing a numeric user id with a user name.
 */
namespace BRITEVEX.Backend.Contracts;

public sealed record IdentityRecord(long UserId, string UserName);
