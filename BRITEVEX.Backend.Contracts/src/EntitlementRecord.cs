/*
 * Immutable record of one user's game grant, its source and an optional transaction id.
 */
namespace BRITEVEX.Backend.Contracts;

public sealed record EntitlementRecord(long UserId, string GameId, EEntitlementSource Source, string? TransactionId, string GrantedAtUtc);
