// Stand-in for the game server's account database: one role per account, created on first login
// and kept in memory while the servers run, so what one job changes the next one sees. The GM
// flag comes from env GAME_GM_ROLES (comma-separated accounts or role ids).
using System;
using System.Collections.Generic;

public class RoleStore
{
    private readonly Dictionary<string, Role> m_byAccount = new Dictionary<string, Role>();
    private readonly Dictionary<long, Role> m_byId = new Dictionary<long, Role>();
    private long m_nextId = 10001;

    public Role Find(string account)
    {
        lock (this)
        {
            Role role;
            m_byAccount.TryGetValue(account, out role);
            return role;
        }
    }

    public Role Get(long id)
    {
        lock (this)
        {
            Role role;
            m_byId.TryGetValue(id, out role);
            return role;
        }
    }

    /// <summary>
    /// A new role at level 1 with some starting gold and diamonds; it is named after name, or
    /// "玩家" and its id when name is empty.
    /// </summary>
    public Role Create(string account, string name, bool visitor)
    {
        lock (this)
        {
            var role = new Role();
            role.Id = m_nextId++;
            role.Account = account;
            role.IsVisitor = visitor;
            role.CreateTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            role.Gold = 1000;
            role.Diamond = 100;
            var info = role.Space.basicInfo;
            info.roleId = role.Id;
            info.name = string.IsNullOrEmpty(name) ? "玩家" + role.Id : name;
            info.headId = 1;
            info.head_frame = 1;
            info.sex = 1;
            info.age = 18;
            info.isVisitor = visitor;
            role.Space.age = 18;
            role.Space.level = 1;
            role.Space.battleLevel = 1;
            role.Space.charm_level = 1;
            m_byAccount[account] = role;
            m_byId[role.Id] = role;
            return role;
        }
    }

    /// <summary>Binds a visitor's role to an account: from now on it logs in under that account.</summary>
    public void Bind(Role role, string account)
    {
        lock (this)
        {
            m_byAccount.Remove(role.Account);
            role.Account = account;
            role.IsVisitor = false;
            role.Space.basicInfo.isVisitor = false;
            m_byAccount[account] = role;
        }
    }

    /// <summary>Every role held, in a new list.</summary>
    public List<Role> All()
    {
        lock (this)
        {
            return new List<Role>(m_byId.Values);
        }
    }

    public bool IsGm(Role role)
    {
        string list = Environment.GetEnvironmentVariable("GAME_GM_ROLES") ?? string.Empty;
        foreach (var item in list.Split(','))
        {
            string name = item.Trim();
            if (name.Length > 0 && (name == role.Account || name == role.Id.ToString()))
                return true;
        }
        return false;
    }
}
