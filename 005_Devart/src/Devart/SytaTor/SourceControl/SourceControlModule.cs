/*
 * Base of the source control module, which the shell attaches and detaches. Attach loads another
 * module by its GUID, registers the command handlers, adds the error handler to the error report
 * service, and registers one document factory under two GUIDs. Detach removes only the error
 * handler.
 */
using System;
using System.Runtime.CompilerServices;
using Devart.Shell;
using Devart.Shell.Utils;
using DocumentFactories;
using ErrorReporting;
using SourceControl.LinkWizard;

namespace Devart.SytaTor.SourceControl
{
    public abstract partial class SourceControlModule : CommandTargetHelper, IModule, IOptionProvider
    {
        /// <summary>
        /// One handler serves for the module's lifetime, so Detach removes the same instance that
        /// Attach added.
        /// </summary>
        private readonly SourceControlErrorHandler errorHandler;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SourceControlModule()
        {
            errorHandler = new SourceControlErrorHandler();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Attach()
        {
            ServiceManager.Modules.LoadModule(new Guid("C6FF565A-796B-4463-B8C5-266769FED4B0"));
            RegisterCommandHandlers();
            ServiceManager.GetService<IErrorReportService>().AddErrorHandler(errorHandler);

            IDocumentFactory factory = new SourceControlDocumentFactory();
            ServiceManager.Documents.RegisterDocumentFactory(typeof(SourceControlDocumentFactory).GUID, factory);
            // The same factory instance also answers for the module's own type GUID, so documents
            // requested under either GUID come from it.
            ServiceManager.Documents.RegisterDocumentFactory(this.GetType().GUID, factory);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IToolWindowControl CreateToolWindowControl(Guid windowId)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Detach()
        {
            // TryGetService with a null check lets Detach skip the removal, instead of failing,
            // when the service is not available.
            var errorReportService = ServiceManager.TryGetService<IErrorReportService>();
            if (errorReportService != null)
            {
                errorReportService.RemoveErrorHandler(errorHandler);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetService(Guid serviceId)
        {
            return null;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetupUI()
        {
            UiRegistrar.Register(this.GetType().GUID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RegisterCommandHandlers()
        {
            // Both link commands share one handler; commands registered with null have no Update
            // handler of their own.
            RegisterCommandHandlers("LinkDatabase", "SourceControl", LinkDatabase_Invoke, null);
            RegisterCommandHandlers("LinkDatabaseMenu", "SourceControl", LinkDatabase_Invoke, null);
            RegisterCommandHandlers("UnlinkDatabase", "SourceControl", UnlinkDatabase_Invoke, null);
            RegisterCommandHandlers("ChangesHistory", "SourceControl", ChangesHistory_Invoke, null);
            RegisterCommandHandlers("NewSourceControlDocument", "SourceControl", NewSourceControlDocument_Invoke, null);
            RegisterCommandHandlers("CommitChanges", "SourceControl", CommitChanges_Invoke, CommitChanges_Update);
            RegisterCommandHandlers("GetLatestChanges", "SourceControl", GetLatestChanges_Invoke, GetLatestChanges_Update);
        }
    }
}
