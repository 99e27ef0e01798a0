/*
 * Pairs a user type with an enabled flag whose setters are private, so values change only through
 * the constructor and ApplyFrom, which merges another account into this one.
 */
using System;
using System.Security.Principal;
using UtilityCommon;

public class UserAccount
{
    bool m_bIsImpersonate;

    UtilityCommon.eUserType m_UserCmdType;

    [NonSerialized()]
    internal String Comment;

    public Boolean Enabled
    {
        get { return m_bIsImpersonate; }
        private set { m_bIsImpersonate = value; }
    }

    public eUserType UserType
    {
        get { return m_UserCmdType;}
        private set { m_UserCmdType = value;}
    }

    public bool GetEnabled()
    {
        return Enabled;
    }

    public eUserType GetUserType()
    {
        return UserType;
    }

    public UserAccount(eUserType etype, bool bImper)
    {
        UserType = etype;
        Enabled = bImper;
    }


    /// <summary>
    /// Merging can only restrict Enabled and only raise UserType: a disabled o turns this account
    /// off, while an enabled o leaves it as it is. The type moves to o's only when o's enum value
    /// is greater, and a null o changes nothing.
    /// </summary>
    public void ApplyFrom(UserAccount o)
    {
        if (o == null)
        {
            return;
        }

        if (o.Enabled == false)
        {
            Enabled = false;
        }

        if (o.UserType > this.UserType)
        {
            UserType = o.UserType;
        }
    }
    public static UserAccount CreateAdmin()
    {
        return new UserAccount(UtilityCommon.eUserType.Admin, true);
    }
    public static UserAccount CreateGuest()
    {
        return new UserAccount(UtilityCommon.eUserType.Guest, true);
    }

    public static UserAccount CreateUser()
    {
        return new UserAccount(UtilityCommon.eUserType.User, true);
    }

    public static UserAccount CreateDefaultGuest()
    {
        return new UserAccount(UtilityCommon.eUserType.Guest, true);
    }
}
