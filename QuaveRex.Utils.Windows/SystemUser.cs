/*
 * Identifies the current user. Outside Windows it is the user name. On Windows it is the current
 * identity's SID string, or the world SID string when that identity has no user SID. The value is
 * recomputed on every read.
 */
using System;
using System.Security.Principal;
using QuaveRex.Infrastructure.Utils;

namespace QuaveRex.Utils.Windows
{
    public class SystemUser : ISystemUser
    {
        public string Id => !OperatingSystem.IsWindows() ? Environment.UserName : WindowsIdentity.GetCurrent().User?.ToString() ?? new SecurityIdentifier(WellKnownSidType.WorldSid, null).ToString();
    }
}
