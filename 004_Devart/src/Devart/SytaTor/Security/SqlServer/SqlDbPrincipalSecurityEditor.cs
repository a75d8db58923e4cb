/*
 * Provides the shared editor for SQL Server database principals, which rebuilds change scripts by
 * comparing the edited local object with the object read from the database. GetCurrentDdlText and
 * GetCurrentAlterText each build a changed list and an original list. They let the
 * AddAditionalObjects hook add objects from other pages, then pass both lists to the comparison
 * service with the options set in TuneSynchronizationOptions. Without a comparison service they
 * fall back to the object's own alter text. Reload resets the cached security data before the base
 * reload, and ReloadPage lets derived editors refresh a named page.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.IDE;
using Devart.SytaTor.Common;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Data;
using Devart.SytaTor.Security.Sql;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.Security;

namespace Devart.SytaTor.Security.SqlServer
{
	public class SqlDbPrincipalSecurityEditor : DbSecurityEditor
	{
		#region constructor
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SqlDbPrincipalSecurityEditor(IIocContainer container) : base(container)
		{
		}
		#endregion

		#region methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Reload(IDbObject dbObject, bool reDescribe)
		{
			// Cached security properties are reset only on a re-describe, so the base reload that
			// follows reads fresh data.
			if (reDescribe)
			{
				SqlSecurity security = (SqlSecurity)dbObject.ConnectionSupport.GetProperty("SecurityObject");

				// For a group, the database security of each member's owner is reset, so a group
				// covering users of several owners refreshes all of them.
				DbPrincipalGroup principalGroup = dbObject as DbPrincipalGroup;
				if (principalGroup != null)
				{
					foreach (IDbPrincipal pr in principalGroup.Users)
					{
						IDbObject obj = (IDbObject)pr;
						security.GetDbSecurity(obj.Owner).ResetProperties();
					}
				}
				else if (!((DbObject)dbObject).IsNotCreated)
				{
					SqlDatabaseSecurity dbSecurity = security.GetDbSecurity(dbObject.Owner);
					if (dbSecurity != null)
						dbSecurity.ResetProperties();
				}
			}
			// The base reload runs after any reset, whether or not reDescribe is set.
			base.Reload(dbObject, reDescribe);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void TuneSynchronizationOptions(IOptionGroup options)
		{
			options.SetValue("AddTransactionIsolationLevel", true);
			options.SetValue("TransactionIsolationLevel", SyncTransactionIsolationLevel.RepeatableRead);
			options.SetValue("GenerateScriptHeader", false);
			options.SetValue("OmitIgnoreOptions", true);
			options.SetValue("CompareSecurityObjectPrivileges", true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetCurrentDdlText(bool toUpdateDatabase)
		{
			// Apart from whatever AddAditionalObjects adds, the original list stays empty, so the
			// local object is compared against no counterpart.
			if (ComparisonService != null)
			{
				List<IDbObject> firstSource = new List<IDbObject>();
				firstSource.Add(this.LocalObject);
				List<IDbObject> secondSource = new List<IDbObject>();

				AddAditionalObjects(firstSource, secondSource, SynchronizationOptions);

				return ComparisonService.GetAlterScript(firstSource, secondSource, SynchronizationOptions, true, false, true);
			}
			else
				return LocalObject.GetAlterText(this.GetDbObject());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetCurrentAlterText(bool toUpdateDatabase)
		{
			if (ComparisonService != null)
			{
				// A group is expanded on both sides into its member objects through AddObjects, so
				// members are compared one by one; the casts expect a SqlPrincipalGroup here.
				if (LocalObject is DbPrincipalGroup)
				{
					List<IDbObject> firstSource = new List<IDbObject>();
					((SqlPrincipalGroup)this.LocalObject).AddObjects(firstSource);
					List<IDbObject> secondSource = new List<IDbObject>();
					((SqlPrincipalGroup)this.GetDbObject()).AddObjects(secondSource);

					AddAditionalObjects(firstSource, secondSource, SynchronizationOptions);

					return ComparisonService.GetAlterScript(firstSource, secondSource, SynchronizationOptions, true, false, true);
				}
				else
				{
					// A single principal is compared with the object currently read from the
					// database.
					List<IDbObject> firstSource = new List<IDbObject>();
					firstSource.Add(this.LocalObject);
					List<IDbObject> secondSource = new List<IDbObject>();
					secondSource.Add(this.GetDbObject());

					AddAditionalObjects(firstSource, secondSource, SynchronizationOptions);

					return ComparisonService.GetAlterScript(firstSource, secondSource, SynchronizationOptions, true, false, true);
				}
			}
			else
				return LocalObject.GetAlterText(this.GetDbObject());
		}

		/// <summary>
		/// This hook runs after both lists are filled and before the comparison; overrides append
		/// objects changed on extra pages, and it does nothing here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void AddAditionalObjects(List<IDbObject> changedObjects, List<IDbObject> originalObjects, IOptionGroup options)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ExecuteApplyChangesScript(IDbScript script)
		{
			script.Execute();
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void ReloadPage(string name)
		{
			IEditorPage page = editorPages[name].EditorPage;

			// A page is skipped if it was never created, is the active page, or is disabled, so
			// the page being edited keeps its edits; any other page is marked unchanged and
			// reloaded.
			if (page != null && ActiveEditorPage != page && ((Control)page).Enabled)
			{
				page.State = PageState.NotChanged;
				LoadToControlsPage(null, page, false);
			}
		}
		#endregion
	}
}
