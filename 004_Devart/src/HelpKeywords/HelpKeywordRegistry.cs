/*
 * Builds a table from the identifiers of SQL Server editor pages and dialogs to web help topic
 * names and hands it to CommonHelpKeywords.AddWebKeywordTable. This happens once per application
 * domain in the static constructor, and only when the shell reports the SytaTorStudio IDE type.
 * The identifiers are public static readonly fields, and every one of them serves as one key in
 * that table. The first touch of any field, or of the class, runs the constructor. C# runs the
 * field initializers first, in textual order, so no key is null when the table is built. Several
 * identifiers can share one topic, while each identifier may appear only once as a key.
 */
using System.Collections.Generic;

using Devart.Shell;

namespace HelpKeywords 
{
    /// <summary>
    /// Holds no instance state; all its work happens in the static constructor, which the runtime
    /// triggers on first use.
    /// </summary>
    internal sealed class HelpKeywordRegistry
    {
        /// <summary>
        /// Registers the web help keywords.
        /// </summary>
        static HelpKeywordRegistry()
        {
            // The check runs a single time: if the IDE type differs at first use, the table is
            // never registered, even if the type changes later.
            if (ServiceManager.Shell.IdeType != IdeType.SytaTorStudio)
                return;

            // The collection initializer calls Add for each pair, so two fields with the same
            // string would throw an ArgumentException here. The failure would surface as a
            // TypeInitializationException, and the type would stay unusable. Keys compare with the
            // default ordinal, case-sensitive string comparer. Values may repeat: the five
            // security manager pages all map to "Security_Manager_Window".
            var keywords = new Dictionary<string, string>()
            {
                { HelpKeywordRegistry.ConfirmDatabaseDeleteFormName, "Delete_Database"},
                { HelpKeywordRegistry.ColumnEditorName, "Column_Properties_Dialog_Box"},
                { HelpKeywordRegistry.UsersPageName, "Security_Manager_Window"},
                { HelpKeywordRegistry.RolesPageName, "Security_Manager_Window"},
                { HelpKeywordRegistry.AppRolesPageName, "Security_Manager_Window"},
                { HelpKeywordRegistry.LoginsPageName, "Security_Manager_Window"},
                { HelpKeywordRegistry.SqlDatabaseSecurityPageName, "Security_Manager_Window"},
                { HelpKeywordRegistry.LoginsGeneralPageName, "General_Login_Editor_Security_Manager"},
                { HelpKeywordRegistry.LoginsUserMappingPageName, "User_Mapping_Login_Editor_Security_Manager"},
                { HelpKeywordRegistry.LoginsServerRolesName, "Server_Roles_Login_Editor_Security_Manager"},
                { HelpKeywordRegistry.LoginsServerPermissionsPageName, "Server_Permissions_Login_Editor_Security_Manager"},
                { HelpKeywordRegistry.UsersGeneralPageName, "General_User_Editor_Security_Manager"},
                { HelpKeywordRegistry.UsersOwnedSchemasPageName, "Owned_Schemas_User_Editor_Security_Manager"},
                { HelpKeywordRegistry.UsersRoleMembershipPageName, "Role_Membership_User_Editor_Security_Manager"},
                { HelpKeywordRegistry.UserObjectPrivilegesPageName, "Object_Permissions_User_Editor_Security_Manager"},
                { HelpKeywordRegistry.RolesGeneralPageName, "General_Role_Editor_Security_Manager"},
                { HelpKeywordRegistry.RolesOwnedSchemasPageName, "Owned_Schemas_Role_Editor_Security_Manager"},
                { HelpKeywordRegistry.RoleMembersPageName, "Role_Members_Role_Editor_Security_Manager"},
                { HelpKeywordRegistry.RolesObjectPrivilegesPageName, "Object_Permissions_Role_Editor_Security_Manager"},
                { HelpKeywordRegistry.ApplicationRolesGeneralPageName, "General_Application_Role_Editor_Security_Manager"},
                { HelpKeywordRegistry.ApplicationRolesOwnedSchemasPageName, "Owned_Schemas_Application_Role_Editor_Security_Manager"},
                { HelpKeywordRegistry.ApplicationRolesObjectPrivilegesPageName, "Object_Permissions_Application_Role_Editor_Security_Manager"},
                { HelpKeywordRegistry.CheckConstraintEditorName, "Check_Constraint_Properties_Dialog_Box" },
                { HelpKeywordRegistry.DefaultConstraintEditorName, "Default_Constraint_Properties_Dialog_Box" },
                { HelpKeywordRegistry.ForeignKeyEditorGeneralPageName, "Foreign_Key_Properties_Dialog_Box" },
                { HelpKeywordRegistry.VirtualRelationManagerName, "Virtual_Relation_Manager_Window" },
                { HelpKeywordRegistry.ForeignKeyEditorAdvancedPageName, "Advanced_Foreign_Key_Properties_Dialog_Box" },
                { HelpKeywordRegistry.PrimaryKeyGeneralPropertiesPageName, "General_Primary_Key_Properties_Dialog_Box" },
                { HelpKeywordRegistry.PrimaryKeyOptionsPropertiesPageName, "Options_Primary_Key_Properties_Dialog_Box" },
                { HelpKeywordRegistry.PrimaryKeyStoragePropertiesPageName, "Storage_Primary_Key_Properties_Dialog_Box" },
                { HelpKeywordRegistry.PrimaryKeyFragmentationPropertiesPageName, "Fragmentation_Primary_Key_Properties_Dialog_Box" },
                { HelpKeywordRegistry.UniqueKeyGeneralPropertiesPageName, "General_Unique_Key_Properties_Dialog_Box" },
                { HelpKeywordRegistry.UniqueKeyOptionsPropertiesPageName, "Options_Unique_Key_Properties_Dialog_Box" },
                { HelpKeywordRegistry.UniqueKeyStoragePropertiesPageName, "Storage_Unique_Key_Properties_Dialog_Box" },
                { HelpKeywordRegistry.UniqueKeyFragmentationPropertiesPageName, "Fragmentation_Unique_Key_Properties_Dialog_Box" },
                { HelpKeywordRegistry.StatisticsEditorName, "General_Statistics_Properties_Dialog_Box" },
                { HelpKeywordRegistry.ClusteredIndexGeneralPageName, "General_Clustered_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.ClusteredIndexOptionsPageName, "Options_Clustered_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.ClusteredIndexStoragePageName, "Storage_Clustered_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.ClusteredIndexFragmentationPageName, "Fragmentation_Clustered_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.NonClusteredIndexGeneralPageName, "General_Non-Clustered_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.NonClusteredIndexOptionsPageName, "Options_Non-Clustered_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.NonClusteredIndexStoragePageName, "Storage_Non-Clustered_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.NonClusteredIndexFragmentationPageName, "Fragmentation_Non-Clustered_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.PrimaryXmlIndexGeneralPageName, "General_Primary_XML_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.PrimaryXmlIndexOptionsPageName, "Options_Primary_XML_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.SecondaryXmlIndexGeneralPageName, "General_Secondary_XML_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.SecondaryXmlIndexOptionsPageName, "Options_Secondary_XML_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.SpatialIndexGeneralPageName, "General_Spatial_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.SpatialIndexOptionsPageName, "Options_Spatial_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.SpatialIndexStoragePageName, "Storage_Spatial_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.ClusteredColumnstoreIndexGeneralPageName, "General_Clustered_Columnstore_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.ClusteredColumnstoreIndexOptionsPageName, "Options_Clustered_Columnstore_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.ClusteredColumnstoreIndexStoragePageName, "Storage_Clustered_Columnstore_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.NonClusteredColumnstoreIndexGeneralPageName, "General_Non-Clustered_Columnstore_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.NonClusteredColumnstoreIndexOptionsPageName, "Options_Non-Clustered_Columnstore_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.NonClusteredColumnstoreIndexStoragePageName, "Storage_Non-Clustered_Columnstore_Index_Properties_Dialog_Box" },
                { HelpKeywordRegistry.TableGeneralEditorPageName, "Columns_Table_Editor" },
                { HelpKeywordRegistry.TableConstraintsEditorPageName, "Constraints_Table_Editor" },
                { HelpKeywordRegistry.TableIndexesEditorPageName, "Indexes_Table_Editor" },
                { HelpKeywordRegistry.TableStatisticsEditorPageName, "Statistics_Table_Editor" },
                { HelpKeywordRegistry.TableTriggersEditorPageName, "Triggers_Table_Editor" },
                { HelpKeywordRegistry.TableEditorStoragePageName, "Storage_Table_Editor" },
                { HelpKeywordRegistry.ViewGeneralEditorPageName, "Query_Text_View_Editor" },
                { HelpKeywordRegistry.ViewQueryDesignEditorPageName, "Query_Design_View_Editor" },
                { HelpKeywordRegistry.ViewIndexesEditorPageName, "Indexes_View_Editor" },
                { HelpKeywordRegistry.ViewStatisticsEditorPageName, "Statistics_View_Editor" },
                { HelpKeywordRegistry.ViewTriggersEditorPageName, "Triggers_View_Editor" },
                { HelpKeywordRegistry.SchemaGeneralEditorPageName, "Schemas_Editor_Security_Manager" },
            };

            // Registration is the constructor's only side effect; the dictionary is not kept in a
            // field of this class.
            Devart.Shell.Common.CommonHelpKeywords.AddWebKeywordTable(keywords);
        }

        /// <summary>
        /// The delete-database confirmation form's key, mapped to the "Delete_Database" topic.
        /// Every value below starts with the same "Devart.SytaTor.SqlServer." prefix, and reading
        /// any of these fields elsewhere runs the static constructor first.
        /// </summary>
        public static readonly string ConfirmDatabaseDeleteFormName = "Devart.SytaTor.SqlServer.ConfirmDatabaseDeleteForm";
        /// <summary>
        /// Maps to "Column_Properties_Dialog_Box". The fields are static readonly rather than
        /// const, so their values are read at run time and are not copied into the code that uses
        /// them.
        /// </summary>
        public static readonly string ColumnEditorName = "Devart.SytaTor.SqlServer.ColumnEditor";
        /// <summary>
        /// These five fields (users, roles, application roles, logins and database security pages)
        /// are the keys that share the single "Security_Manager_Window" topic.
        /// </summary>
        public static readonly string UsersPageName = "Devart.SytaTor.SqlServer.UsersPage";
        public static readonly string RolesPageName = "Devart.SytaTor.SqlServer.RolesPage";
        public static readonly string AppRolesPageName = "Devart.SytaTor.SqlServer.AppRolesPage";
        public static readonly string LoginsPageName = "Devart.SytaTor.SqlServer.LoginsPage";
        public static readonly string SqlDatabaseSecurityPageName = "Devart.SytaTor.SqlServer.SqlDatabaseSecurityPage";
        /// <summary>
        /// The login editor pages each get their own topic, named by page plus
        /// "Login_Editor_Security_Manager", for example "General_Login_Editor_Security_Manager".
        /// </summary>
        public static readonly string LoginsGeneralPageName = "Devart.SytaTor.SqlServer.LoginsGeneralPage";
        public static readonly string LoginsUserMappingPageName = "Devart.SytaTor.SqlServer.LoginsUserMappingPage";
        /// <summary>
        /// Unlike its neighbours, this name has no "Page" suffix, in both the field name and its
        /// value; it maps to "Server_Roles_Login_Editor_Security_Manager".
        /// </summary>
        public static readonly string LoginsServerRolesName = "Devart.SytaTor.SqlServer.LoginsServerRoles";
        public static readonly string LoginsServerPermissionsPageName = "Devart.SytaTor.SqlServer.LoginsServerPermissionsPage";
        /// <summary>
        /// The user editor pages follow the pattern page plus "User_Editor_Security_Manager"; the
        /// object privileges page maps to "Object_Permissions_User_Editor_Security_Manager".
        /// </summary>
        public static readonly string UsersGeneralPageName = "Devart.SytaTor.SqlServer.UsersGeneralPage";
        public static readonly string UsersOwnedSchemasPageName = "Devart.SytaTor.SqlServer.UsersOwnedSchemasPage";
        public static readonly string UsersRoleMembershipPageName = "Devart.SytaTor.SqlServer.UsersRoleMembershipPage";
        public static readonly string UserObjectPrivilegesPageName = "Devart.SytaTor.SqlServer.UserObjectPrivilegesPage";
        /// <summary>
        /// The role editor pages map to topics ending in "Role_Editor_Security_Manager"; the
        /// members page maps to "Role_Members_Role_Editor_Security_Manager".
        /// </summary>
        public static readonly string RolesGeneralPageName = "Devart.SytaTor.SqlServer.RolesGeneralPage";
        public static readonly string RolesOwnedSchemasPageName = "Devart.SytaTor.SqlServer.RolesOwnedSchemasPage";
        public static readonly string RoleMembersPageName = "Devart.SytaTor.SqlServer.RoleMembersPage";
        public static readonly string RolesObjectPrivilegesPageName = "Devart.SytaTor.SqlServer.RolesObjectPrivilegesPage";
        /// <summary>
        /// The application role editor has general, owned schemas and object privileges pages, with
        /// topics ending in "Application_Role_Editor_Security_Manager".
        /// </summary>
        public static readonly string ApplicationRolesGeneralPageName = "Devart.SytaTor.SqlServer.ApplicationRolesGeneralPage";
        public static readonly string ApplicationRolesOwnedSchemasPageName = "Devart.SytaTor.SqlServer.ApplicationRolesOwnedSchemasPage";
        public static readonly string ApplicationRolesObjectPrivilegesPageName = "Devart.SytaTor.SqlServer.ApplicationRolesObjectPrivilegesPage";
        /// <summary>
        /// Declared among the security fields but added last to the table, mapping to
        /// "Schemas_Editor_Security_Manager"; the order of Add calls has no effect on lookups.
        /// </summary>
        public static readonly string SchemaGeneralEditorPageName = "Devart.SytaTor.SqlServer.SchemaGeneralEditorPage";

        /// <summary>
        /// Constraint editors map to single dialog topics: check constraints to
        /// "Check_Constraint_Properties_Dialog_Box" and default constraints to
        /// "Default_Constraint_Properties_Dialog_Box".
        /// </summary>
        public static readonly string CheckConstraintEditorName = "Devart.SytaTor.SqlServer.CheckConstraintEditor";
        public static readonly string DefaultConstraintEditorName = "Devart.SytaTor.SqlServer.DefaultkConstraintEditor";
        /// <summary>
        /// The general page of the foreign key editor maps to the plain
        /// "Foreign_Key_Properties_Dialog_Box" topic, while the advanced page gets
        /// "Advanced_Foreign_Key_Properties_Dialog_Box".
        /// </summary>
        public static readonly string ForeignKeyEditorGeneralPageName = "Devart.SytaTor.SqlServer.ForeignKeyEditorGeneralPage";
        /// <summary>
        /// The only value here with an extra "DatabaseDiagram" segment after the common prefix; it
        /// maps to "Virtual_Relation_Manager_Window".
        /// </summary>
        public static readonly string VirtualRelationManagerName = "Devart.SytaTor.SqlServer.DatabaseDiagram.VirtualRelationManager";
        public static readonly string ForeignKeyEditorAdvancedPageName = "Devart.SytaTor.SqlServer.ForeignKeyEditorAdvancedPage";

        /// <summary>
        /// The four primary key pages (general, options, storage and fragmentation) map to topics
        /// formed as page name plus "_Primary_Key_Properties_Dialog_Box".
        /// </summary>
        public static readonly string PrimaryKeyGeneralPropertiesPageName = "Devart.SytaTor.SqlServer.PrimaryKeyGeneralPropertiesPage";
        public static readonly string PrimaryKeyOptionsPropertiesPageName = "Devart.SytaTor.SqlServer.PrimaryKeyOptionsPropertiesPage";
        public static readonly string PrimaryKeyStoragePropertiesPageName = "Devart.SytaTor.SqlServer.PrimaryKeyStoragePropertiesPage";
        public static readonly string PrimaryKeyFragmentationPropertiesPageName = "Devart.SytaTor.SqlServer.PrimaryKeyFragmentationPropertiesPage";

        /// <summary>
        /// The unique key pages mirror the primary key set one for one, with topics ending in
        /// "_Unique_Key_Properties_Dialog_Box".
        /// </summary>
        public static readonly string UniqueKeyGeneralPropertiesPageName = "Devart.SytaTor.SqlServer.UniqueKeyGeneralPropertiesPage";
        public static readonly string UniqueKeyOptionsPropertiesPageName = "Devart.SytaTor.SqlServer.UniqueKeyOptionsPropertiesPage";
        public static readonly string UniqueKeyStoragePropertiesPageName = "Devart.SytaTor.SqlServer.UniqueKeyStoragePropertiesPage";
        public static readonly string UniqueKeyFragmentationPropertiesPageName = "Devart.SytaTor.SqlServer.UniqueKeyFragmentationPropertiesPage";

        /// <summary>
        /// One editor with no page split, yet it maps to
        /// "General_Statistics_Properties_Dialog_Box".
        /// </summary>
        public static readonly string StatisticsEditorName = "Devart.SytaTor.SqlServer.StatisticsEditor";

        /// <summary>
        /// The clustered index pages come in the same four kinds as the key pages, for example
        /// "Storage_Clustered_Index_Properties_Dialog_Box".
        /// </summary>
        public static readonly string ClusteredIndexGeneralPageName = "Devart.SytaTor.SqlServer.ClusteredIndexGeneralPage";
        public static readonly string ClusteredIndexOptionsPageName = "Devart.SytaTor.SqlServer.ClusteredIndexOptionsPage";
        public static readonly string ClusteredIndexStoragePageName = "Devart.SytaTor.SqlServer.ClusteredIndexStoragePage";
        public static readonly string ClusteredIndexFragmentationPageName = "Devart.SytaTor.SqlServer.ClusteredIndexFragmentationPage";

        /// <summary>
        /// The non-clustered index topics keep the hyphen, as in
        /// "General_Non-Clustered_Index_Properties_Dialog_Box"; underscores and hyphens are
        /// distinct characters to the ordinal comparer.
        /// </summary>
        public static readonly string NonClusteredIndexGeneralPageName = "Devart.SytaTor.SqlServer.NonClusteredIndexGeneralPage";
        public static readonly string NonClusteredIndexOptionsPageName = "Devart.SytaTor.SqlServer.NonClusteredIndexOptionsPage";
        public static readonly string NonClusteredIndexStoragePageName = "Devart.SytaTor.SqlServer.NonClusteredIndexStoragePage";
        public static readonly string NonClusteredIndexFragmentationPageName = "Devart.SytaTor.SqlServer.NonClusteredIndexFragmentationPage";

        /// <summary>
        /// The XML index editors have only general and options pages, for both primary and
        /// secondary indexes, and so only two topics each.
        /// </summary>
        public static readonly string PrimaryXmlIndexGeneralPageName = "Devart.SytaTor.SqlServer.PrimaryXmlIndexGeneralPage";
        public static readonly string PrimaryXmlIndexOptionsPageName = "Devart.SytaTor.SqlServer.PrimaryXmlIndexOptionsPage";
        public static readonly string SecondaryXmlIndexGeneralPageName = "Devart.SytaTor.SqlServer.SecondaryXmlIndexGeneralPage";
        public static readonly string SecondaryXmlIndexOptionsPageName = "Devart.SytaTor.SqlServer.SecondaryXmlIndexOptionsPage";

        /// <summary>
        /// The spatial index editor has general, options and storage pages but no fragmentation
        /// page.
        /// </summary>
        public static readonly string SpatialIndexGeneralPageName = "Devart.SytaTor.SqlServer.SpatialIndexGeneralPage";
        public static readonly string SpatialIndexOptionsPageName = "Devart.SytaTor.SqlServer.SpatialIndexOptionsPage";
        public static readonly string SpatialIndexStoragePageName = "Devart.SytaTor.SqlServer.SpatialIndexStoragePage";

        /// <summary>
        /// The clustered columnstore index pages cover general, options and storage, with topics
        /// ending in "_Clustered_Columnstore_Index_Properties_Dialog_Box".
        /// </summary>
        public static readonly string ClusteredColumnstoreIndexGeneralPageName = "Devart.SytaTor.SqlServer.ClusteredColumnstoreIndexGeneralPage";
        public static readonly string ClusteredColumnstoreIndexOptionsPageName = "Devart.SytaTor.SqlServer.ClusteredColumnstoreIndexOptionsPage";
        public static readonly string ClusteredColumnstoreIndexStoragePageName = "Devart.SytaTor.SqlServer.ClusteredColumnstoreIndexStoragePage";

        /// <summary>
        /// The non-clustered columnstore pages match the clustered set, with hyphenated topics such
        /// as "Options_Non-Clustered_Columnstore_Index_Properties_Dialog_Box".
        /// </summary>
        public static readonly string NonClusteredColumnstoreIndexGeneralPageName = "Devart.SytaTor.SqlServer.NonClusteredColumnstoreIndexGeneralPage";
        public static readonly string NonClusteredColumnstoreIndexOptionsPageName = "Devart.SytaTor.SqlServer.NonClusteredColumnstoreIndexOptionsPage";
        public static readonly string NonClusteredColumnstoreIndexStoragePageName = "Devart.SytaTor.SqlServer.NonClusteredColumnstoreIndexStoragePage";

        /// <summary>
        /// Table editor tabs map to topics ending in "_Table_Editor"; the general page goes to
        /// "Columns_Table_Editor" rather than a "General" topic.
        /// </summary>
        public static readonly string TableGeneralEditorPageName = "Devart.SytaTor.SqlServer.TableGeneralEditorPage";
        public static readonly string TableConstraintsEditorPageName = "Devart.SytaTor.SqlServer.TableConstraintsEditorPage";
        public static readonly string TableIndexesEditorPageName = "Devart.SytaTor.SqlServer.TableIndexesEditorPage";
        public static readonly string TableStatisticsEditorPageName = "Devart.SytaTor.SqlServer.TableStatisticsEditorPage";
        public static readonly string TableTriggersEditorPageName = "Devart.SytaTor.SqlServer.TableTriggersEditorPage";
        public static readonly string TableEditorStoragePageName = "Devart.SytaTor.SqlServer.TableEditorStoragePage";

        /// <summary>
        /// View editor tabs map to topics ending in "_View_Editor"; the general page goes to
        /// "Query_Text_View_Editor" and the query design page to "Query_Design_View_Editor".
        /// </summary>
        public static readonly string ViewGeneralEditorPageName = "Devart.SytaTor.SqlServer.ViewGeneralEditorPage";
        public static readonly string ViewQueryDesignEditorPageName = "Devart.SytaTor.SqlServer.ViewQueryDesignEditorPage";
        public static readonly string ViewIndexesEditorPageName = "Devart.SytaTor.SqlServer.ViewIndexesEditorPage";
        public static readonly string ViewStatisticsEditorPageName = "Devart.SytaTor.SqlServer.ViewStatisticsEditorPage";
        public static readonly string ViewTriggersEditorPageName = "Devart.SytaTor.SqlServer.ViewTriggersEditorPage";
    }
}
