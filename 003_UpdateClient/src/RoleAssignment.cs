/*
 * Wraps a single AccessLevel for a role. Both constructors are private, so outside the class
 * instances come only from the three Create methods, one per level. The level cannot change after
 * construction.
 */
using System;

public class RoleAssignment
{
    /// <summary>
    /// The levels are numbered 0, 1, 2 in declaration order, with Standard first.
    /// </summary>
    public enum AccessLevel: int { 
        Standard, Extended, Premium 
    };

    AccessLevel m_executeUserType;

    [NonSerialized()]
    internal String Remark;

    public AccessLevel Role
    {
        get { return m_executeUserType; }
        private set { m_executeUserType = value; }
    }

    public AccessLevel GetRole()
    {
        return Role;
    }



    private RoleAssignment()
    {
        Role = AccessLevel.Standard;
    }

    private RoleAssignment(AccessLevel a)
    {
        Role = a;
    }

    public static RoleAssignment CreateStandard()
    {
        return new RoleAssignment(AccessLevel.Standard);
    }

    public static RoleAssignment CreateExtended()
    {
        return new RoleAssignment(AccessLevel.Extended);
    }

    public static RoleAssignment CreatePremium()
    {
        return new RoleAssignment(AccessLevel.Premium);
    }


}
