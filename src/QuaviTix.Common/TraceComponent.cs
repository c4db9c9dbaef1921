/*
 * Bit flags that select which components emit trace output; they combine with bitwise OR, so
 * Display | DataProvider is 0x0005.
 */
using System;

namespace QuaviTix.Common
{
    [Flags]
    public enum TraceComponent
    {
        None = 0,                   // 0x0000
        /// <summary>
        /// Sets bits 0 through 15, covering the thirteen defined flags plus three unassigned bits.
        /// </summary>
        All = 0xffff,               // 65535
        Display = 0x0001,           // 1 << 0
        Controller = 0x0002,        // 1 << 1
        DataProvider = 0x0004,      // 1 << 2
        SecurityManager = 0x0008,   // 1 << 3
        UrlManager = 0x0010,        // 1 << 4
        RoleManager = 0x0020,       // 1 << 5
        NormalView = 0x0040,        // 1 << 6
        EditView = 0x0080,          // 1 << 7
        RevisionListView = 0x0100,  // 1 << 8
        RevisionView = 0x0200,      // 1 << 9
        EffectivePermissions = 0x0400,  // 1 << 10
        DataProviderFactory = 0x0800,   // 1 << 11
        NewPageView = 0x1000,       // 1 << 12
    }
}
