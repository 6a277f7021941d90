/*
 * Immutable record pairing a user's id and name with a friend status and a RequestedBySelf flag.
 */
namespace BRITEVEX.Backend.Contracts;

public sealed record FriendRecord(long UserId, string UserName, EFriendStatus Status, bool RequestedBySelf);
