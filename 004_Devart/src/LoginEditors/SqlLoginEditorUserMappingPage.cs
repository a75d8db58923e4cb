/*
 * Lets a login editor page map the login to a user in each database, with a grid of databases
 * above a role membership sub-page. LoadToControlsInternal fills the grid from the security object
 * and rebuilds userMappingCache, keyed by database name, which holds only the mapped databases
 * with their user and roles. Grid editors and the role page write every edit into that cache
 * through commitDatasourceChanges, which ignores changes while Loading is set. Selection changes
 * are debounced by a timer, which then shows the focused database's roles in the sub-page.
 * AppendAlterScript compares the cache with the mapping read again from the security object and
 * appends one script per database to the builder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.SytaTor.Security;
using Devart.SytaTor.Security.Sql;
using Devart.SytaTor.SqlServer;


using System.Timers;
using Devart.SytaTor.Security.SqlServer;
using Devart.Shell;
using Devart.Shell.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using IOptionGroup = Devart.Shell.IOptionGroup;
using SelectionChangedEventArgs = DevExpress.Data.SelectionChangedEventArgs;
using SelectionChangedEventHandler = DevExpress.Data.SelectionChangedEventHandler;
using Timer = System.Timers.Timer;

using ElapsedEventArgs = System.Timers.ElapsedEventArgs;
using ElapsedEventHandler = System.Timers.ElapsedEventHandler;

namespace LoginEditors
{
    /// <summary>
    /// Defines a controls for editing a user mappings.
    /// </summary>
    internal class SqlLoginEditorUserMappingPage : SecurityEditorPage
    {
        /// <summary>
        /// Debounces selection changes: each change restarts this 300 ms timer, and only the final
        /// Elapsed refreshes the role page.
        /// </summary>
        private Timer tmrSelectedRowChanged;

        private LabelControl lbUsers;
        private LabelControl lbRoleMembership;
        private CustomGridControl gridControl;
        private CustomGridView gridView;
        /// <summary>
        /// The grid code reads these columns both by name and by position (row[1], row[2],
        /// Columns[0..3]), so their order in the table must stay check, database, user, schema, as
        /// set in InitializeComponent.
        /// </summary>
        private DataColumn checkColumn;
        private DataColumn databaseColumn;
        private DataColumn userColumn;
        private DataColumn schemaColumn;
        /// <summary>
        /// Role membership sub-page for the focused database; its DbObjectChanged stores the edited
        /// roles into the cache entry of the focused row.
        /// </summary>
        private SqlUserRoleMembershipPage roleMemeberschip;

        /// <summary>
        /// One repository editor serves every cell of its column; the constructor wires their
        /// events to the commit handlers.
        /// </summary>
        private RepositoryItemCheckEdit checkEditUserMapping = new RepositoryItemCheckEdit();
        private RepositoryItemComboBox comboBoxEditSchema = new RepositoryItemComboBox();
        private RepositoryItemTextEdit textBoxEditUserName = new RepositoryItemTextEdit();


        /// <summary>
        /// Edited state keyed by database name: an entry exists only while that database is checked
        /// as mapped. Each entry holds the user and a dictionary from user name to role names.
        /// </summary>
        private Dictionary<string, UserMappingEntry> userMappingCache = new Dictionary<string, UserMappingEntry>();
        /// <summary>
        /// Null until LoadToControlsInternal runs; every grid handler and getUserMappingCopy
        /// dereference it, so loading must come first.
        /// </summary>
        private SqlSecurity securityObject = null;
        private IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlLoginEditorUserMappingPage"/> class.
        /// </summary>
        public SqlLoginEditorUserMappingPage()
        {       
			// Created before InitializeComponent because that method configures this control and
			// adds it to Controls.
			roleMemeberschip = new SqlUserRoleMembershipPage();
            InitializeComponent();
            localize();

            // These names are what commitDatasourceChanges compares against to pick a branch; a
            // null name there means a roles update from the sub-page.
            checkColumn.ColumnName = "checkColumn";
            databaseColumn.ColumnName = "databaseColumn";
            userColumn.ColumnName = "userColumn";
            schemaColumn.ColumnName = "schemaColumn";

            checkEditUserMapping.CheckedChanged += checkBoxState_CheckedChanged;
            textBoxEditUserName.EditValueChanged += textBoxEditUserName_EditValueChanged;
            comboBoxEditSchema.EditValueChanged += comboBoxEditSchema_EditValueChanged;
            comboBoxEditSchema.QueryPopUp += comboBoxEditSchema_QueryPopUp;

            roleMemeberschip.DbObjectChanged += gridRolesMembership_DbObjectChanged;

            // With no SynchronizingObject set, Elapsed runs off the UI thread, which is why the
            // handler uses Invoke.
            tmrSelectedRowChanged = new Timer(300);
            tmrSelectedRowChanged.Elapsed += tmrSelectedRowChanged_Elapsed;

        }

        public override string Id
        {
            get { return "UserMapping"; }
        }

        /// <summary>
        /// Rebuilds the grid and the cache from the server state, so any unsaved edits in
        /// userMappingCache are discarded.
        /// </summary>
        protected override void LoadToControlsInternal(DbObject localObject)
        {
            // While Loading is set, commitDatasourceChanges returns at once, so editor events
            // raised while the grid refills do not change the cache or set WasChanged.
            BeginLoading();
            base.LoadToControlsInternal(localObject);

            // Obtained before the try block, so a failure here is not reported through ShowError
            // and the wait indicator has not been started.
            securityObject = (SqlSecurity) localObject.ConnectionSupport.GetProperty("SecurityObject");
            
            try
            {
                Devart.Shell.ServiceManager.Wait.Start();
                
                // Save selection in datagrid
                int[] selectedRows = gridView.GetSelectedRows();

                dataTable.Clear();
                // Fill datagrid with data
                userMappingCache.Clear(); //reload cache
                foreach (SqlDatabaseSecurity dbSecurity in securityObject.DatabaseSecurity)
                {
                    // One grid row per database; a null user leaves the row unchecked with no user
                    // or schema, and no cache entry is made.
                    SqlUser user = securityObject.ServerSecurity.GetUserMappedToLogin(localObject, dbSecurity.Name);
                    object[] rowData = new object[]
                    {
                        user != null, 
                        dbSecurity.Name, 
                        null,
                        null
                    };
                    if (user != null)
                    {
                        rowData[2] = user.Name;
                        rowData[3] = user.DefaultSchema;
                        Dictionary<string, IList<string>> roles = new Dictionary<string, IList<string>>();
                        roles.Add(user.Name, SqlSecurityUtils.GetRolesByUser(dbSecurity, user.Name));
                        // The cache stores the result of user.Clone() while getUserMappingCopy
                        // keeps the user object as returned, and the two are later compared as new
                        // and old.
                        userMappingCache.Add(dbSecurity.Name, new UserMappingEntry(user.Clone() as SqlUser, roles));
                    }

                    DataRow row = dataTable.NewRow();
                    row.ItemArray = rowData;
                    dataTable.Rows.Add(row);
                }

                // Marks the freshly loaded rows as unchanged before binding.
                dataTable.AcceptChanges();
                inflateGridData();

                // restore selection
                for (int i = 0; i < selectedRows.Length; i++)
                {
                    // A saved handle is restored only if it is still below RowCount; for example
                    // handle 5 is dropped when only 3 databases remain.
                    if (gridView.RowCount > selectedRows[i])
                    {
                        gridView.FocusedRowHandle = selectedRows[i];
                        gridView.SelectRow(selectedRows[i]);
                    }
                }                
            }
            catch (Exception e)
            {
                ServiceManager.Messages.ShowError(this, e);
            }
            finally
            {
                // EndLoading runs even after an error, so later edits are committed again.
                EndLoading();
                ServiceManager.Wait.Stop();
            }

        }

        /// <summary>
        /// Applies DDL operation associated with the specified report to the specified StringBuilder instance.
        /// </summary>
        public void AppendAlterScript(StringBuilder stringBuilder, ISchemaComparisonOptions options)
        {
            // Both dictionaries map a database name to the objects to compare for that database.
            IDictionary<string, IList<IDbObject>> oldUsers = new Dictionary<string, IList<IDbObject>>();
            IDictionary<string, IList<IDbObject>> newUsers = new Dictionary<string, IList<IDbObject>>();

            appendModifiedObjects(ref oldUsers, ref newUsers);

            IComparisonService comparisonService = ServiceManager.GetContainer(Constants.SqlProviderId).Resolve<IComparisonService>();

            // Each database in newUsers is scripted against its old objects, then removed from
            // oldUsers, so the second loop sees only databases that were mapped on the server but
            // are no longer in the cache. Example: cache {A, B} and server {B, C} gives new {A, B}
            // and old {A: empty, B, C}; A and B are scripted here, C below.
            foreach (KeyValuePair<string, IList<IDbObject>> newObject in newUsers)
            {
                IList<IDbObject> newValue = newObject.Value, oldValue = null;
                if (oldUsers.TryGetValue(newObject.Key, out oldValue))
                    oldUsers.Remove(newObject.Key);
                
                string comparisonScript = comparisonService.GetAlterScript(newValue, oldValue, (IOptionGroup)options, true, false, true);
                // Empty results are skipped; otherwise two line breaks separate each script from
                // earlier builder content.
                if (!string.IsNullOrEmpty(comparisonScript))
                {
                    if (stringBuilder.Length > 0)
                        stringBuilder.AppendLine().AppendLine();
                    stringBuilder.Append(comparisonScript);                    
                }
            }

            // Mappings that were unchecked: passing null as the new side, unlike the first loop,
            // does not check for an empty result.
            foreach (KeyValuePair<string, IList<IDbObject>> oldObject in oldUsers)
            {
                if (stringBuilder.Length > 0)
                    stringBuilder.AppendLine().AppendLine();
                stringBuilder.Append(comparisonService.GetAlterScript(null, oldObject.Value, (IOptionGroup)options, true, false, true));              
            }
        }

        /// <summary>
        /// Reads the current server-side mapping on each call, giving the baseline that the cache
        /// is compared with; roles are keyed by the user name as it is now.
        /// </summary>
        private Dictionary<string, UserMappingEntry> getUserMappingCopy()
        {
            Dictionary<string, UserMappingEntry> userMapping = new Dictionary<string, UserMappingEntry>();
            foreach (SqlDatabaseSecurity dbSecurity in securityObject.DatabaseSecurity)
            {
                SqlUser user = securityObject.ServerSecurity.GetUserMappedToLogin(LocalObject, dbSecurity.Name);
                if (user != null)
                {                    
                    Dictionary<string, IList<string>> roles = new Dictionary<string, IList<string>>();
                    roles.Add(user.Name, SqlSecurityUtils.GetRolesByUser(dbSecurity, user.Name));

                    userMapping.Add(dbSecurity.Name, new UserMappingEntry(user, roles));
                }                
            }
            return userMapping;
        }


        /// <summary>
        /// For every cached database, newUsers gets its user plus role objects, and oldUsers gets
        /// the server user if one exists (otherwise an empty list). Databases left in originalMap
        /// are added to oldUsers only.
        /// </summary>
        private void appendModifiedObjects(ref IDictionary<string, IList<IDbObject>> oldUsers, ref IDictionary<string, IList<IDbObject>> newUsers)
        {
            Dictionary<string, UserMappingEntry> originalMap = getUserMappingCopy();

            // The role page needs the container before its AppendModifiedObjects call below.
            roleMemeberschip.IocContainer = base.IocContainer;

            foreach (var pair in userMappingCache)
            {                
                List<IDbObject> oldObjects = new List<IDbObject>();
                List<IDbObject> newObjects = new List<IDbObject>();

                string dbName = pair.Key;
                UserMappingEntry record = pair.Value;
                // The cached user is stamped with the login's current name before being compared.
                record.User.LoginName = LocalObject.Name;

                newObjects.Add(record.User);

                if (originalMap.ContainsKey(dbName))
                {
                    oldObjects.Add(originalMap[dbName].User);
                    // Removing matched databases leaves originalMap holding only mappings that
                    // exist on the server but not in the cache.
                    originalMap.Remove(dbName);
                }

                // Both lists, the user and its roles go to the role page, which appends the
                // role-related objects for comparison.
                roleMemeberschip.AppendModifiedObjects(oldObjects, newObjects, record.User, record.Roles);

                oldUsers.Add(dbName, oldObjects);
                newUsers.Add(dbName, newObjects);
            }

            //Add deleted users
            foreach (var pair in originalMap)
            {
                oldUsers.Add(pair.Key, new List<IDbObject>());
                oldUsers[pair.Key].Add(pair.Value.User);
            }
        }


        /// <summary>
        /// Lays out the controls manually: a 4-pixel margin, a grid of half the page height, and
        /// the role page filling the rest.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Guards against a resize arriving before InitializeComponent has created the grid.
            if (gridControl != null)
            {
                int dist = 4;

                lbUsers.Location = new Point(dist, dist);
                gridControl.Location = new Point(dist, lbUsers.Bottom + 8);
                // Example: a 600 by 400 page gives a grid of 592 by 200 starting just below the
                // label.
                gridControl.Size = new Size(Width - 2 * dist, Height/2);

                lbRoleMembership.Location = new Point(dist, gridControl.Bottom + dist);
                
                roleMemeberschip.Location = new Point(dist, lbRoleMembership.Bottom + dist);
                roleMemeberschip.Size = new Size(Width - 2 * dist, Height - roleMemeberschip.Top - dist);
            }
        }

        private DataTable dataTable = null;
        /// <summary>
        /// Builds an unsaved user bound to the current login with the given database, name and
        /// default schema.
        /// </summary>
        private SqlUser createNewUser(string database, string userName, string schemaName)
        {
            SqlUser user = new SqlUser(base.IocContainer, userName, database, LocalObject.ConnectionSupport, LocalObject.ServerInformation);
            user.LoginName = this.LocalObject.Name;
            user.DefaultSchema = schemaName;
            return user;
        }

        private void inflateGridData()
        {
            // Setup columns
            gridControl.DataSource = dataTable;
            gridView.OptionsBehavior.Editable = true;
            gridView.PopulateColumns(dataTable);

            foreach (GridColumn column in gridView.Columns)
            {
                // Check that sorting/filtering/moving is turned off
                column.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
                column.OptionsFilter.AllowFilter = false;
                column.OptionsColumn.AllowMove = false;
            }

            // Inflate column widths
            int columnsWidth = (this.gridControl.Width - 50)/3;

            // "Map" check box setup
            GridColumn gridColumn = gridView.Columns[0];
            gridColumn.ColumnEdit = checkEditUserMapping;
            gridColumn.OptionsColumn.FixedWidth = true;
            gridColumn.OptionsColumn.AllowSize = false;
            gridColumn.OptionsColumn.AllowEdit = true;
            gridColumn.ToolTip = null;
            gridColumn.Width = 25;
            gridColumn.OptionsColumn.ShowCaption = false;

            // "Database" label setup
            gridColumn = gridView.Columns[1];
            gridColumn.OptionsColumn.AllowFocus = false;
            gridColumn.OptionsColumn.AllowEdit = false;
            gridColumn.OptionsColumn.FixedWidth = false;
            gridColumn.Caption = GlossaryRes.Database;
            gridColumn.Width = columnsWidth;
            gridColumn.Visible = true;  

            // "User" column setup
            gridColumn = gridView.Columns[2];
            gridColumn.OptionsColumn.AllowEdit = true;
            gridColumn.ColumnEdit = this.textBoxEditUserName;
            gridColumn.OptionsColumn.FixedWidth = false;
            gridColumn.Caption = GlossaryRes.User;
            gridColumn.Width = columnsWidth;
            gridColumn.Visible = true;

            // "Default schema" column setup
            gridColumn = gridView.Columns[3];
            gridColumn.ColumnEdit = comboBoxEditSchema;
            gridColumn.OptionsColumn.AllowEdit = true;
            gridColumn.OptionsColumn.FixedWidth = false;
            gridColumn.Caption = "Default Schema";
            gridColumn.Width = columnsWidth;
            // The schema column is shown only when the server reports the "SupportsSystemView"
            // property as supported.
            gridColumn.Visible = LocalObject.ServerInformation.IsPropertySupported("SupportsSystemView");
        }


        #region Grid events
        /// <summary>
        /// Blocks user and schema editing in unchecked rows, which keeps commitDatasourceChanges
        /// from indexing a cache entry that does not exist; the check box cell is always editable.
        /// </summary>
        private void gridView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (gridView.FocusedColumn == null || gridView.FocusedColumn.ColumnEdit == checkEditUserMapping)
                return;

            object checkColumnValue = gridView.GetRowCellValue(gridView.FocusedRowHandle, checkColumn.ColumnName);
            e.Cancel = !((bool) checkColumnValue);
        }
        #endregion

        /// <summary>
        /// Handles SelectionChanged event of gridView control
        /// </summary>
        private void gridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.tmrSelectedRowChanged.Enabled)
                this.tmrSelectedRowChanged.Stop();

            this.tmrSelectedRowChanged.Start();
        }

        /// <summary>
        /// Shows the cached roles for a mapped database, or an empty role list under the given user
        /// name, and enables the role page only when the database is in the cache.
        /// </summary>
        private void changeRolesMappingsInRolesPage(string userName, string databaseName)
        {
            SqlDatabaseSecurity dbSecurity = securityObject.GetDbSecurity(databaseName);

            Dictionary<string, IList<string>> roles = null;
            if (userMappingCache.ContainsKey(databaseName))
                roles = userMappingCache[databaseName].Roles;
            else
            {
                roles = new Dictionary<string, IList<string>>();
                roles.Add(userName, new List<string>());
            }
            roleMemeberschip.PopulateUserRoles(dbSecurity, roles);
            roleMemeberschip.Enabled = userMappingCache.ContainsKey(databaseName);
        }

        #region Grid editors events
        /// <summary>
        /// Takes the new state from the editor and commits it first, which adds or removes the
        /// cache entry, then refreshes the role page. Checking a row with no user name then fills
        /// in the login name and commits it as a rename. Example: checking database D adds a user
        /// named "" with roles keyed "", and the rename moves both to the login's name.
        /// </summary>
        private void checkBoxState_CheckedChanged(object sender, EventArgs e)
        {
            DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
            string databaseName = (string)row[1];
            string userName = (string)row[2];

            bool state = ((CheckEdit) sender).Checked;
            commitDatasourceChanges(checkColumn.ColumnName, state);
            this.changeRolesMappingsInRolesPage(userName, databaseName);

            if (state && String.IsNullOrEmpty(userName))
            {
                row[2] = LocalObject.Name;
                commitDatasourceChanges(userColumn.ColumnName, LocalObject.Name);
            }
        }

        /// <summary>
        /// Each keystroke renames the cached user and moves its role key.
        /// </summary>
        private void textBoxEditUserName_EditValueChanged(object sender, EventArgs e)
        {
            commitDatasourceChanges(userColumn.ColumnName, ((TextEdit)sender).EditValue);
        }

        private void comboBoxEditSchema_EditValueChanged(object sender, EventArgs e)
        {
            commitDatasourceChanges(schemaColumn.ColumnName, ((ComboBoxEdit)sender).EditValue);
        }

        /// <summary>
        /// The null column name selects the branch that replaces the cached roles with the role
        /// page's map.
        /// </summary>
        private void gridRolesMembership_DbObjectChanged(object sender, EventArgs e)
        {
            commitDatasourceChanges(null, roleMemeberschip.UserRolesMap);
        }

        /// <summary>
        /// The schema list is rebuilt each time it opens from the focused row's database; an
        /// unknown database leaves it empty.
        /// </summary>
        private void comboBoxEditSchema_QueryPopUp(object sender, CancelEventArgs e)
        {
            DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);

            comboBoxEditSchema.Items.Clear(); // Never store items in comboBoxEditSchema;
            SqlDatabaseSecurity dbSecurity = securityObject.GetDbSecurity((string)row[databaseColumn.ColumnName]);
            
            if (dbSecurity == null)
                return;

            foreach (string schemaName in dbSecurity.SchemaNames)
                comboBoxEditSchema.Items.Add(schemaName);
        }

        #endregion




        /// <summary>
        /// Applies one edit of the focused row to its cache entry, chosen by column name. Checking
        /// adds an entry only if none exists, unchecking removes it and blanks the user and schema
        /// cells. The user, schema and roles branches expect the entry to exist.
        /// </summary>
        private void commitDatasourceChanges(string columnName, object columnValue)
        {
            if (Loading)
                return;

            DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
            string databaseName = (string)row[databaseColumn.ColumnName];

            UserMappingEntry record = null;

            if (columnName == checkColumn.ColumnName)
            {
                if ((bool)columnValue)
                {
                    if (!userMappingCache.TryGetValue(databaseName, out record))
                    {
                        string userName = (string)row[userColumn.ColumnName];
                        string schemaName = (string)row[schemaColumn.ColumnName];
                        SqlUser newUser = createNewUser(databaseName, userName, schemaName);
                        Dictionary<string, IList<string>> roles = new Dictionary<string, IList<string>>();
                        SqlDatabaseSecurity dbSecurity = securityObject.GetDbSecurity(databaseName);
                        roles.Add(newUser.Name, SqlSecurityUtils.GetRolesByUser(dbSecurity, newUser.Name));
                        userMappingCache.Add(databaseName, new UserMappingEntry(newUser, roles));
                    }
                }
                else
                {
                    userMappingCache.Remove(databaseName);
                    row[userColumn.ColumnName] = row[schemaColumn.ColumnName] = string.Empty;
                }
            }
            else if (columnName == userColumn.ColumnName)
            {
                // A rename moves the role list from the old user name key to the new one, so Roles
                // stays keyed by the current name.
                string oldUserName = userMappingCache[databaseName].User.Name;
                userMappingCache[databaseName].User.Name = (string) columnValue;

                Dictionary<string, IList<string>> oldRoles = userMappingCache[databaseName].Roles;
                if (userMappingCache[databaseName].Roles != null && oldRoles.ContainsKey(oldUserName))
                {
                    IList<string> roles = oldRoles[oldUserName];
                    userMappingCache[databaseName].Roles.Remove(oldUserName);
                    userMappingCache[databaseName].Roles.Add((string)columnValue, roles);
                }
            }
            else if (columnName == schemaColumn.ColumnName)
            {
                userMappingCache[databaseName].User.DefaultSchema = (string) columnValue;
            }
            else
            {
                Dictionary<string, IList<string>> newRoles = (Dictionary<string, IList<string>>) columnValue;
                userMappingCache[databaseName].Roles = newRoles;
            }
            
            // Every committed edit marks the page changed, even one that leaves the values as they
            // were.
            WasChanged = true;
        }






        /// <summary>
        /// Handles Elapsed event of the selection timer
        /// </summary>
        private void tmrSelectedRowChanged_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopped first so this handler runs once per burst of selection changes.
            tmrSelectedRowChanged.Stop();

            if (gridView.FocusedRowHandle < 0)
                return;

            DataRow tempRow = gridView.GetDataRow(gridView.FocusedRowHandle);
            if (tempRow == null)
                return;

            // An empty user cell falls back to the login name, matching the name a newly checked
            // row receives.
            string userName = string.IsNullOrEmpty((string) tempRow[userColumn.ColumnName])
                ? this.LocalObject.Name
                : (string) tempRow[userColumn.ColumnName];
            string database = (string) tempRow[databaseColumn.ColumnName];
            // Elapsed is raised on a timer thread, so the role page update is marshalled to the UI
            // thread when needed.
            if (!InvokeRequired)
                changeRolesMappingsInRolesPage(userName, database);
            else
                Invoke(new System.Threading.ThreadStart(() =>
                {
                    changeRolesMappingsInRolesPage(userName,
                        database);
                }));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Defines the table's column order and types; user and schema default to an empty string
        /// so new rows hold no DBNull there. The label texts set here are replaced by localize.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbUsers = new LabelControl();
            this.lbRoleMembership = new LabelControl();
            this.gridControl = new CustomGridControl();
            this.gridView = new CustomGridView();
            this.checkColumn = new DataColumn();
            this.databaseColumn = new DataColumn();
            this.userColumn = new DataColumn();
            this.schemaColumn = new DataColumn();
            this.dataTable = new DataTable();
            ((ISupportInitialize)(this.dataTable)).BeginInit();
            ((ISupportInitialize)(this.gridControl)).BeginInit();
            ((ISupportInitialize)(this.gridView)).BeginInit();
            this.roleMemeberschip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbUsers
            // 
            this.lbUsers.Location = new Point(8, 8);
            this.lbUsers.Name = "lbUsers";
            this.lbUsers.Size = new Size(47, 13);
            this.lbUsers.Text = "Users mapped to this login:";
            // 
            // gridControl
            // 
            this.gridControl.Location = new Point(8, 34);
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "userMappingGridControl";
            this.gridControl.TabIndex = 0;
            this.gridControl.ViewCollection.AddRange(new BaseView[] { this.gridView });
            this.gridControl.AccessibleRole = AccessibleRole.Table;
            // 
            // dataTable
            // 
            this.dataTable.Columns.AddRange(new DataColumn[] { this.checkColumn, this.databaseColumn, this.userColumn, this.schemaColumn });
            this.checkColumn.DataType = typeof(bool);
            this.databaseColumn.DataType = typeof(string);
            this.userColumn.DataType = typeof(string);
            this.userColumn.DefaultValue = string.Empty;
            this.schemaColumn.DataType = typeof(string);
            this.schemaColumn.DefaultValue = string.Empty;
            // 
            // gridView
            // 
            this.gridView.BorderStyle = BorderStyles.Default;
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "userMappingGridView";
            this.gridView.OptionsBehavior.Editable = true;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsNavigation.AutoFocusNewRow = false;
            this.gridView.OptionsNavigation.UseTabKey = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView.OptionsView.ColumnAutoWidth = true;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.RowAutoHeight = true;
            this.gridView.OptionsView.ShowIndicator = false;
            this.gridView.FocusRectStyle = DrawFocusRectStyle.None;
            this.gridView.ShowingEditor += new CancelEventHandler(this.gridView_ShowingEditor);
            this.gridView.SelectionChanged += new SelectionChangedEventHandler(this.gridView_SelectionChanged);
            // 
            // lbRoleMembership
            // 
            this.lbRoleMembership.Location = new Point(8, 230);
            this.lbRoleMembership.Name = "lbRoleMembership";
            this.lbRoleMembership.Size = new Size(47, 13);
            this.lbRoleMembership.Text = "Database role membership:";
            // 
            // roleMemeberschip
            // 
            this.roleMemeberschip.Name = "roleMemeberschip";
            this.roleMemeberschip.Location = new Point(8, 246);
            this.roleMemeberschip.Dock = DockStyle.None;
            this.roleMemeberschip.GetGridView().BorderStyle = BorderStyles.Default;
            // 
            // SqlLoginEditorUserMappingPage
            // 
            this.Controls.AddRange(new Control[] { this.lbUsers, this.lbRoleMembership, this.gridControl, this.roleMemeberschip });
            this.Dock = DockStyle.Fill;
            this.Name = "SqlLoginEditorUserMappingPage";
            ((ISupportInitialize)(this.dataTable)).EndInit();
            ((ISupportInitialize)(this.gridControl)).EndInit();
            ((ISupportInitialize)(this.gridView)).EndInit();
            this.roleMemeberschip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Replaces the label texts set in InitializeComponent with resource strings; the
        /// constructor calls it right after InitializeComponent.
        /// </summary>
        private void localize()
        {
            lbUsers.Text = SqlObjectEditorsRes.SqlLoginEditorUserMappingPage_lbUsers_Text;
            lbRoleMembership.Text = SqlObjectEditorsRes.SqlLoginEditorUserMappingPage_lbRoleMembership_Text;
        }

        /// <summary>
        /// Represent a map between user and roles
        /// </summary>
        private class UserMappingEntry
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="UserMappingEntry"/> class.
            /// </summary>
            /// <param name="user">The user.</param>
            /// <param name="roles">The roles.</param>
            public UserMappingEntry(SqlUser user, Dictionary<string, IList<string>> roles)
            {
                User = user;
                Roles = roles;
            }

            /// <summary>
            /// Gets or sets the user.
            /// </summary>
            /// <value>The user.</value>
            public SqlUser User { get; set; }

            /// <summary>
            /// Gets or sets the roles.
            /// </summary>
            /// <value>The roles.</value>
            public Dictionary<string, IList<string>> Roles { get; set; }
        }
    }
}
