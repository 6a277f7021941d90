namespace BRITEVEX.Backend.Contracts;

/// <summary>
/// State of a FriendRecord's request.
/// </summary>
public enum EFriendStatus
{
    Pending,
    Accepted,
}
