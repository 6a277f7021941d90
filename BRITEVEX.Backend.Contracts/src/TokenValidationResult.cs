/*
 * Immutable result of a token check: a validity flag, the user, and an optional failure reason.
 */
namespace BRITEVEX.Backend.Contracts;

public sealed record TokenValidationResult(bool Valid, long UserId, string UserName, string? FailureReason);
