using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using KSeF.Link.Abstraction.KSeF.Models;

namespace KSeF.Link.Abstraction;

public static class Extensions
{
    /// <summary>
    /// True only when every bit of role is set in mask; a role whose value is zero always matches.
    /// </summary>
    public static bool HasRole(this int mask, Role role) => (mask & (int)role) == (int)role;

    /// <summary>
    /// An empty sequence yields zero, and a duplicate role leaves the mask unchanged.
    /// </summary>
    public static int ToRolesMask(this IEnumerable<Role> roles) {
        int mask = 0;

        foreach (var role in roles) {
            mask |= (int)role;
        }
        return mask;
    }

    /// <summary>
    /// Mask of the roles named by RoleType (their EnumMember value); unknown names and a null list give no bits.
    /// </summary>
    public static int ToRolesMask(this IEnumerable<RoleDetails>? roles)
        => (roles ?? []).Select(r => Enum.GetValues<Role>().FirstOrDefault(role => r.RoleType != null && role.ToRoleType() == r.RoleType)).ToRolesMask();

    /// <summary>
    /// The role's KSeF name (its EnumMember value); null for a member without one.
    /// </summary>
    public static string? ToRoleType(this Role role)
        => typeof(Role).GetField(role.ToString())!.GetCustomAttribute<EnumMemberAttribute>()?.Value;

    public static List<Role> ToRoleList(this int mask) {
        var roles = new List<Role>();
        Type roleType = typeof(Role);
        foreach (var name in Enum.GetNames(roleType)) {
            // Only members carrying EnumMember are listed, so other enum members never appear in
            // the result.
            if (roleType.GetField(name).GetCustomAttributes(typeof(EnumMemberAttribute), true).FirstOrDefault() == null)
                continue;

            var role = (Role)Enum.Parse(roleType, name);
            // A member that combines several bits is added only when all of its bits are present.
            if (mask.HasRole(role))
                roles.Add(role);
        }
        return roles;
    }
}
