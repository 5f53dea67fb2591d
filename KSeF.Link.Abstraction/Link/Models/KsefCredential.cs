/*
 * Holds one KSeF credential: its environment, key, identifier, authorisation token and creation
 * time, with its roles packed into an int.
 */
using KSeF.Link.Abstraction.KSeF;
using System;

namespace KSeF.Link.Abstraction.Link.Models;

public record KsefCredential
{
    public KSeFEnvironment Environment
    {
        get;
        set;
    }

    public string Key
    {
        get;
        set;
    }

    public string Identifier
    {
        get;
        set;
    }

    /// <summary>
    /// Role bits OR-ed together by ToRolesMask in Extensions and read back with HasRole or
    /// ToRoleList.
    /// </summary>
    public int RolesMask
    {
        get;
        set;
    }

    public string AuthorisationToken
    {
        get;
        set;
    }

    public DateTime CreationDate
    {
        get;
        set;
    }
}
