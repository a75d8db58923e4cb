using Devart.SytaTor.SqlServer;
using Devart.Shell;
using System;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.SqlSearch
{
    using SqlSearch.SqlServer;

    /// <summary>
    /// Module
    /// </summary>
    [Guid("F2D8E607-1A5A-4510-B3A9-F88CBC894182")]
    public class Module : IModule, IDisposable
    {
        /// <summary>
        /// Module constructor
        /// </summary>
        public Module()
        {
        }

        /// <summary>
        /// IDisposable implementation
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// IModule implementation
        /// </summary>
        public virtual void Attach()
        {
            // Help keywords are registered on attach, before any search window is created, so help
            // lookups from the window can resolve.
            SqlSearchHelpKeywords.Register();
        }

        /// <summary>
        /// IModule implementation
        /// </summary>
        public virtual void Detach()
        {
            // Detach releases resources through Dispose, so cleanup logic belongs in Dispose and
            // runs on both paths.
            Dispose();
        }

        /// <summary>
        /// IModule implementation
        /// </summary>
        public virtual IToolWindowControl CreateToolWindowControl(Guid windowId)
        {
            // Only the search window id is handled here; any other id returns null so the request
            // falls through to whichever module owns that window.
            if (windowId == ToolWindows.SqlSearch)
            {
                return new SqlServerSqlSearchToolWindow();
            }

            return null;
        }

        /// <summary>
        /// IModule implementation
        /// </summary>
        public void SetupUI()
        {
        }

        /// <summary>
        /// IModule implementation 
        /// </summary>
        public object GetService(Guid serviceId)
        {
            // This module exposes no services; every service id yields null.
            return null;
        }
    }
}
