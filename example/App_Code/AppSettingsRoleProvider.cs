/*
 * Serves ASP.NET roles from appSettings, where a key of the form "role:NAME" defines role NAME and
 * its value lists that role's users separated by commas. Every query re-reads the configuration,
 * and the per-user methods are built on GetAllRoles and GetUsersInRole. The store is read-only, so
 * the four methods that would change roles throw NotSupportedException.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web.Security;

/// <summary>
/// The example site's role store: each role's users, comma-separated, in the appSetting "role:ROLE".
/// </summary>
public class AppSettingsRoleProvider : RoleProvider
{
    private const string Prefix = "role:";

    public override string ApplicationName { get; set; }

    public override string[] GetAllRoles()
    {
        // The role name is the key with its prefix removed, so "role:Admin" yields "Admin".
        return ConfigurationManager.AppSettings.AllKeys
            .Where(k => k.StartsWith(Prefix)).Select(k => k.Substring(Prefix.Length)).ToArray();
    }

    public override string[] GetUsersInRole(string roleName)
    {
        // A missing key gives an empty array, and a value of "alice, bob,," gives "alice" and
        // "bob".
        return (ConfigurationManager.AppSettings[Prefix + roleName] ?? string.Empty)
            .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(u => u.Trim()).ToArray();
    }

    public override bool IsUserInRole(string username, string roleName)
    {
        // The username comparison ignores case.
        return GetUsersInRole(roleName).Contains(username, StringComparer.OrdinalIgnoreCase);
    }

    public override string[] GetRolesForUser(string username)
    {
        // Re-reads every role's user list, so the cost grows with the number of roles.
        return GetAllRoles().Where(r => IsUserInRole(username, r)).ToArray();
    }

    public override bool RoleExists(string roleName)
    {
        // Uses the default ordinal comparison, so "Admin" and "admin" count as different roles.
        return GetAllRoles().Contains(roleName);
    }

    public override string[] FindUsersInRole(string roleName, string usernameToMatch)
    {
        // Matches any part of the name and is case-sensitive.
        return GetUsersInRole(roleName).Where(u => u.Contains(usernameToMatch)).ToArray();
    }

    public override void CreateRole(string roleName) { throw new NotSupportedException(); }
    public override bool DeleteRole(string roleName, bool throwOnPopulatedRole) { throw new NotSupportedException(); }
    public override void AddUsersToRoles(string[] usernames, string[] roleNames) { throw new NotSupportedException(); }
    public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames) { throw new NotSupportedException(); }
}
