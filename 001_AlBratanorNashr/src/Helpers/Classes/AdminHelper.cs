using Al_Bratanor_Nashr.Helpers.Interfaces;
using System.Security.Principal;

namespace Al_Bratanor_Nashr.Helpers.Classes;

/// <summary>
/// The launcher's check: is the current user in the administrators' role.
/// </summary>
internal class AdminHelper : IAdminHelper
{
    public bool IsRunningAsAdmin()
    {
        using WindowsIdentity identity = WindowsIdentity.GetCurrent();
        return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
    }
}
