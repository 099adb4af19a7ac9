// Stand-in for the Windows identity/elevation check (WindowsIdentity, WindowsPrincipal) off Windows: "administrator" means running as root.
using System;
using System.Runtime.InteropServices;

namespace System.Security.Principal
{
    internal enum WindowsBuiltInRole
    {
        Administrator = 544,
    }

    internal sealed class WindowsIdentity : IDisposable
    {
        [DllImport("libc", EntryPoint = "geteuid")]
        private static extern uint GetEffectiveUserId();

        internal bool IsRoot { get; }

        private WindowsIdentity(bool isRoot) => IsRoot = isRoot;

        public static WindowsIdentity GetCurrent() => new WindowsIdentity(GetEffectiveUserId() == 0);

        public void Dispose() { }
    }

    internal sealed class WindowsPrincipal
    {
        private readonly WindowsIdentity _identity;

        public WindowsPrincipal(WindowsIdentity identity) => _identity = identity;

        /// <summary>
        /// Any role but Administrator gives false here, whereas WindowsPrincipal checks the token's
        /// group membership.
        /// </summary>
        public bool IsInRole(WindowsBuiltInRole role) =>
            role == WindowsBuiltInRole.Administrator && _identity.IsRoot;
    }
}
