namespace BRITEVEX.Backend.Contracts;

/// <summary>
/// How an EntitlementRecord was obtained.
/// </summary>
public enum EEntitlementSource
{
    Purchase,
    Grant,
}
