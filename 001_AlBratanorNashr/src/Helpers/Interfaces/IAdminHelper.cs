/*
 * Declares one yes-or-no query about whether the running process has administrator rights.
 */
namespace Al_Bratanor_Nashr.Helpers.Interfaces;

internal interface IAdminHelper
{
    bool IsRunningAsAdmin();
}
