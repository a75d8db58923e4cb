/*
 * Sets up a single-page security editor whose general page shows the schema general page. The
 * minimal synchronization options keep the base tuning, but they return the transaction isolation
 * settings to their defaults.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common;
using Devart.SytaTor.Data;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.Security;
using Devart.SytaTor.Security.Sql;
using Devart.SytaTor.IDE;
using HelpKeywords;

namespace MinimalEditors
{
	internal class MinimalSecurityEditor : DbSecurityEditor
	{
		#region constructor

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MinimalSecurityEditor(IIocContainer container)
			: base(container)
		{
			// The general page entry from the base editor is retargeted; no other pages are added.
			EditorPageInfo editorPage = editorPages["General"];
			editorPage.EditorPageType = typeof(SqlSchemaGeneralPage);
			editorPage.ImageId = 1403;
			editorPage.HelpKeyword = HelpKeywordRegistry.SchemaGeneralEditorPageName;
		}

		#endregion

		#region methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void TuneMinimalSynchronizationOptions(IOptionGroup options)
		{
			base.TuneMinimalSynchronizationOptions(options);
			// This runs after the base tuning, so these two defaults replace whatever the base
			// set.
			options.SetValue("AddTransactionIsolationLevel", options.GetDefaultValue("AddTransactionIsolationLevel"));
			options.SetValue("TransactionIsolationLevel", options.GetDefaultValue("TransactionIsolationLevel"));
		}

		#endregion
	}
}
