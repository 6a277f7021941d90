// Part of the stand-in backend: the accounts and entitlements it keeps in memory.
using BRITEVEX.Backend.Contracts;

public sealed class BackendStore
{
    private readonly object _gate = new();
    private readonly Dictionary<string, (string Password, IdentityRecord Identity)> _accounts = new();
    private readonly Dictionary<string, IdentityRecord> _guests = new();
    private readonly List<EntitlementRecord> _entitlements = new();
    private long _lastUserId;

    // Null when the login id is taken.
    public IdentityRecord? Register(string loginId, string password, string userName)
    {
        lock (_gate)
        {
            if (_accounts.ContainsKey(loginId))
            {
                return null;
            }

            var identity = new IdentityRecord(++_lastUserId, userName);
            _accounts[loginId] = (password, identity);
            return identity;
        }
    }

    // Null for an unknown id or a wrong password.
    public IdentityRecord? Login(string loginId, string password)
    {
        lock (_gate)
        {
            return _accounts.TryGetValue(loginId, out var account) && account.Password == password ? account.Identity : null;
        }
    }

    // One identify code is one guest account.
    public IdentityRecord Guest(string identifyCode)
    {
        lock (_gate)
        {
            if (!_guests.TryGetValue(identifyCode, out var identity))
            {
                identity = new IdentityRecord(++_lastUserId, $"게스트 {_lastUserId}");
                _guests[identifyCode] = identity;
            }

            return identity;
        }
    }

    public EntitlementRecord[] EntitlementsOf(long userId)
    {
        lock (_gate)
        {
            return _entitlements.Where(e => e.UserId == userId).ToArray();
        }
    }

    // No route calls this: only a test grants a game.
    public void Grant(long userId, string gameId)
    {
        lock (_gate)
        {
            _entitlements.Add(new EntitlementRecord(userId, gameId, EEntitlementSource.Grant, null, DateTime.UtcNow.ToString("O")));
        }
    }
}
