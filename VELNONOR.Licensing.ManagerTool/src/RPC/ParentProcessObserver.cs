using System;
using System.Diagnostics;
using Velnonor.Licensing.Ux;

namespace VELNONOR.Licensing.ManagerTool.RPC
{
    /// <summary>
    /// Watches the client process that started the tool; when it exits, the tool releases its
    /// licences and exits too, so no seat stays taken by an orphaned tool.
    /// </summary>
    public class ParentProcessObserver
    {
        private readonly Process _parent;

        public ParentProcessObserver(int processId)
        {
            _parent = Process.GetProcessById(processId);
            _parent.EnableRaisingEvents = true;
            _parent.Exited += OnParentExited;
        }

        private void OnParentExited(object sender, EventArgs e)
        {
            LicensingFacade.Instance.Dispose();
            Environment.Exit(0);
        }
    }
}
