// Stands in for SQL Server's catalog views: each view the project reads is a table "sys.<view>" in the database's
// SQLite file, with the columns the project reads; server-scoped views live in master. The rows are the
// fixed ones every SQL Server database has (schemas, principals, system types) plus what statements record.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System;

namespace SqlServerStandIn
{
    static class Catalog
    {
        static readonly string[] DatabaseViews = {
            "objects(name SYSNAME, object_id INT, principal_id INT, schema_id INT, parent_object_id INT, type CHAR(2), type_desc NVARCHAR(60), create_date DATETIME, modify_date DATETIME, is_ms_shipped BIT, is_published BIT, is_schema_published BIT)",
            "schemas(name SYSNAME, schema_id INT, principal_id INT)",
            "sql_modules(object_id INT, definition NVARCHAR(MAX), uses_ansi_nulls BIT, uses_quoted_identifier BIT, is_schema_bound BIT, uses_database_collation BIT, is_recompiled BIT, null_on_null_input BIT, execute_as_principal_id INT)",
            "columns(object_id INT, name SYSNAME, column_id INT, system_type_id TINYINT, user_type_id INT, max_length SMALLINT, precision TINYINT, scale TINYINT, collation_name SYSNAME, is_nullable BIT, is_ansi_padded BIT, is_rowguidcol BIT, is_identity BIT, is_computed BIT, default_object_id INT)",
            "types(name SYSNAME, system_type_id TINYINT, user_type_id INT, schema_id INT, principal_id INT, max_length SMALLINT, precision TINYINT, scale TINYINT, collation_name SYSNAME, is_nullable BIT, is_user_defined BIT, is_assembly_type BIT, default_object_id INT, rule_object_id INT, is_table_type BIT)",
            "indexes(object_id INT, name SYSNAME, index_id INT, type TINYINT, type_desc NVARCHAR(60), is_unique BIT, data_space_id INT, ignore_dup_key BIT, is_primary_key BIT, is_unique_constraint BIT, fill_factor TINYINT, is_padded BIT, is_disabled BIT, is_hypothetical BIT, allow_row_locks BIT, allow_page_locks BIT, has_filter BIT, filter_definition NVARCHAR(MAX))",
            "index_columns(object_id INT, index_id INT, index_column_id INT, column_id INT, key_ordinal TINYINT, partition_ordinal TINYINT, is_descending_key BIT, is_included_column BIT)",
            "parameters(object_id INT, name SYSNAME, parameter_id INT, system_type_id TINYINT, user_type_id INT, max_length SMALLINT, precision TINYINT, scale TINYINT, is_output BIT, is_cursor_ref BIT, has_default_value BIT, is_readonly BIT, default_value SQL_VARIANT)",
            "triggers(name SYSNAME, object_id INT, parent_class TINYINT, parent_class_desc NVARCHAR(60), parent_id INT, type CHAR(2), type_desc NVARCHAR(60), create_date DATETIME, modify_date DATETIME, is_ms_shipped BIT, is_disabled BIT, is_not_for_replication BIT, is_instead_of_trigger BIT)",
            "database_principals(name SYSNAME, principal_id INT, type CHAR(1), type_desc NVARCHAR(60), default_schema_name SYSNAME, create_date DATETIME, modify_date DATETIME, owning_principal_id INT, sid VARBINARY(85), is_fixed_role BIT, default_language_name SYSNAME, authentication_type INT)",
            "database_permissions(class TINYINT, class_desc NVARCHAR(60), major_id INT, minor_id INT, grantee_principal_id INT, grantor_principal_id INT, type CHAR(4), permission_name NVARCHAR(128), state CHAR(1), state_desc NVARCHAR(60))",
            "database_role_members(role_principal_id INT, member_principal_id INT)",
            "synonyms(name SYSNAME, object_id INT, schema_id INT, base_object_name NVARCHAR(1035))",
            "asymmetric_keys(name SYSNAME, asymmetric_key_id INT)",
            "certificates(name SYSNAME, certificate_id INT)",
            "symmetric_keys(name SYSNAME, symmetric_key_id INT)",
            "partition_schemes(name SYSNAME, data_space_id INT, function_id INT)",
            "partition_functions(name SYSNAME, function_id INT)",
            "fulltext_catalogs(name SYSNAME, fulltext_catalog_id INT)",
            "fulltext_stoplists(name SYSNAME, stoplist_id INT)",
            "registered_search_property_lists(name SYSNAME, property_list_id INT)",
            "service_message_types(name SYSNAME, message_type_id INT)",
            "service_contracts(name SYSNAME, service_contract_id INT)",
            "services(name SYSNAME, service_id INT)",
            "routes(name SYSNAME, route_id INT)",
            "remote_service_bindings(name SYSNAME, remote_service_binding_id INT)",
            "conversation_priorities(name SYSNAME, priority_id INT)",
            "event_notifications(name SYSNAME, object_id INT, parent_class TINYINT, parent_id INT)",
            "assemblies(name SYSNAME, assembly_id INT)",
            "xml_schema_collections(name SYSNAME, xml_collection_id INT, schema_id INT)",
            // Computed from the data each time a statement reads it (Storage.cs).
            "dm_db_partition_stats(partition_id BIGINT, object_id INT, index_id INT, partition_number INT, in_row_data_page_count BIGINT, used_page_count BIGINT, reserved_page_count BIGINT, row_count BIGINT)",
        };

        static readonly string[] ServerViews = {
            "databases(name SYSNAME, database_id INT, create_date DATETIME, compatibility_level TINYINT, collation_name SYSNAME, user_access_desc NVARCHAR(60), is_read_only BIT, state TINYINT, state_desc NVARCHAR(60), containment TINYINT)",
            "master_files(database_id INT, file_id INT, type TINYINT, type_desc NVARCHAR(60), name SYSNAME, physical_name NVARCHAR(260))",
            "server_principals(name SYSNAME, principal_id INT, sid VARBINARY(85), type CHAR(1), type_desc NVARCHAR(60), is_disabled BIT, create_date DATETIME, modify_date DATETIME, default_database_name SYSNAME, default_language_name SYSNAME, credential_id INT)",
            "sql_logins(principal_id INT, name SYSNAME, is_policy_checked BIT, is_expiration_checked BIT, password_hash VARBINARY(256))",
            "server_role_members(role_principal_id INT, member_principal_id INT)",
            "server_permissions(class TINYINT, class_desc NVARCHAR(60), major_id INT, minor_id INT, grantee_principal_id INT, grantor_principal_id INT, type CHAR(4), permission_name NVARCHAR(128), state CHAR(1), state_desc NVARCHAR(60))",
            "credentials(credential_id INT, name SYSNAME, credential_identity NVARCHAR(4000))",
            "syslanguages(langid SMALLINT, name SYSNAME, alias SYSNAME)",
            // SERVERPROPERTY() and @@VERSION read this table; a seed may change its rows.
            "server_properties(name SYSNAME, value SQL_VARIANT)",
            "fn_builtin_permissions(class_desc NVARCHAR(60), permission_name NVARCHAR(60), type VARCHAR(4), covering_permission_name NVARCHAR(60), parent_class_desc NVARCHAR(60), parent_covering_permission_name NVARCHAR(60))",
            "dm_xe_packages(name NVARCHAR(60), guid UNIQUEIDENTIFIER, description NVARCHAR(3072), capabilities INT, capabilities_desc NVARCHAR(256), module_guid UNIQUEIDENTIFIER, module_address VARBINARY(8))",
            "dm_xe_objects(name NVARCHAR(60), object_type NVARCHAR(60), package_guid UNIQUEIDENTIFIER, description NVARCHAR(512), capabilities INT, capabilities_desc NVARCHAR(256), type_name NVARCHAR(60), type_package_guid UNIQUEIDENTIFIER, type_size INT)",
            "dm_xe_object_columns(name NVARCHAR(60), column_id INT, object_name NVARCHAR(60), object_package_guid UNIQUEIDENTIFIER, type_name NVARCHAR(60), type_package_guid UNIQUEIDENTIFIER, column_type NVARCHAR(60), column_value NVARCHAR(256), capabilities INT, capabilities_desc NVARCHAR(256), description NVARCHAR(256))",
            "dm_xe_map_values(name NVARCHAR(60), object_package_guid UNIQUEIDENTIFIER, map_key INT, map_value NVARCHAR(2048))",
            "dm_xe_sessions(address VARBINARY(8), name NVARCHAR(256), create_time DATETIME, dropped_event_count INT, total_buffer_size BIGINT)",
            "dm_xe_session_targets(event_session_address VARBINARY(8), target_name NVARCHAR(60), target_package_guid UNIQUEIDENTIFIER, execution_count BIGINT, execution_duration_ms BIGINT, target_data NVARCHAR(MAX))",
            "server_event_sessions(event_session_id INT, name SYSNAME, event_retention_mode_desc NVARCHAR(60), max_dispatch_latency INT, max_memory INT, startup_state BIT)",
            "server_event_session_events(event_session_id INT, event_id INT, name SYSNAME, package SYSNAME, module SYSNAME, predicate NVARCHAR(3000))",
            "server_event_session_actions(event_session_id INT, event_id INT, name SYSNAME, package SYSNAME, module SYSNAME)",
            "server_event_session_targets(event_session_id INT, target_id INT, name SYSNAME, package SYSNAME, module SYSNAME)",
            "server_event_session_fields(event_session_id INT, object_id INT, name SYSNAME, value SQL_VARIANT)",
            // The fragmentation of each index partition is what a seed sets here; an index it sets none for has 0 (Storage.cs).
            "dm_db_index_physical_stats(database_id INT, object_id INT, index_id INT, partition_number INT DEFAULT 1, alloc_unit_type_desc NVARCHAR(60) DEFAULT 'IN_ROW_DATA', avg_fragmentation_in_percent FLOAT)",
            // The events the file targets of the event sessions have written, read as the function reads them.
            "fn_xe_file_target_read_file(module_guid UNIQUEIDENTIFIER, package_guid UNIQUEIDENTIFIER, object_name NVARCHAR(256), event_data NVARCHAR(MAX), file_name NVARCHAR(260), file_offset BIGINT)",
        };

        /// <summary>Table-valued catalog functions: how many leading columns their arguments filter.</summary>
        public static readonly Dictionary<string, int> FunctionArgs = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase) { { "fn_builtin_permissions", 1 }, { "dm_db_index_physical_stats", 4 } };

        /// <summary>Table-valued catalog functions whose arguments make a condition of their own, from the arguments' SQL.</summary>
        public static readonly Dictionary<string, Func<List<string>, string>> FunctionFilters = new Dictionary<string, Func<List<string>, string>>(StringComparer.OrdinalIgnoreCase)
        {
            // (path with * wildcards, metadata file, initial file, initial offset): the events of the files, after the offset given.
            { "fn_xe_file_target_read_file", a => "file_name LIKE REPLACE(" + a[0] + ", '*', '%') AND (" + (a.Count > 3 ? a[3] : "NULL") + " IS NULL OR file_offset > " + (a.Count > 3 ? a[3] : "NULL") + ") ORDER BY file_offset" },
        };

        static readonly HashSet<string> ServerScoped = new HashSet<string>(ServerViews.Select(v => v.Substring(0, v.IndexOf('('))), StringComparer.OrdinalIgnoreCase);

        public static bool IsServerScoped(string view) => ServerScoped.Contains(view);

        // name, system_type_id, user_type_id, max_length, precision, scale
        static readonly string Types = @"image 34 34 16 0 0|text 35 35 16 0 0|uniqueidentifier 36 36 16 0 0|date 40 40 3 10 0|time 41 41 5 16 7|datetime2 42 42 8 27 7|datetimeoffset 43 43 10 34 7|tinyint 48 48 1 3 0|smallint 52 52 2 5 0|int 56 56 4 10 0|smalldatetime 58 58 4 16 0|real 59 59 4 24 0|money 60 60 8 19 4|datetime 61 61 8 23 3|float 62 62 8 53 0|sql_variant 98 98 8016 0 0|ntext 99 99 16 0 0|bit 104 104 1 1 0|decimal 106 106 17 38 38|numeric 108 108 17 38 38|smallmoney 122 122 4 10 4|bigint 127 127 8 19 0|hierarchyid 240 128 892 0 0|geometry 240 129 -1 0 0|geography 240 130 -1 0 0|varbinary 165 165 8000 0 0|varchar 167 167 8000 0 0|binary 173 173 8000 0 0|char 175 175 8000 0 0|timestamp 189 189 8 0 0|nvarchar 231 231 8000 0 0|nchar 239 239 8000 0 0|xml 241 241 -1 0 0|sysname 231 256 256 0 0";

        public sealed class TypeRow { public string Name; public int SystemId, UserId, MaxLength, Precision, Scale; }

        public static readonly List<TypeRow> SystemTypes = Types.Split('|').Select(s => s.Split(' ')).Select(p => new TypeRow
        {
            Name = p[0], SystemId = int.Parse(p[1]), UserId = int.Parse(p[2]), MaxLength = int.Parse(p[3]), Precision = int.Parse(p[4]), Scale = int.Parse(p[5])
        }).ToList();

        public static string TypeName(int systemTypeId) => SystemTypes.FirstOrDefault(t => t.SystemId == systemTypeId)?.Name;

        /// <summary>A T-SQL column type as the SQLite column is declared: SYSNAME as NVARCHAR(128), (MAX) as (-1),
        /// DECIMAL, NUMERIC and MONEY with REAL affinity (so that a value without a fraction stays a decimal in
        /// arithmetic), and character types compared case-insensitively as SQL Server's default collation does.</summary>
        public static string Declare(string type)
        {
            type = Regex.Replace(type, @"\bSYSNAME\b", "NVARCHAR(128)", RegexOptions.IgnoreCase);
            type = Regex.Replace(type, @"\(\s*MAX\s*\)", "(-1)", RegexOptions.IgnoreCase);
            // A REAL-affinity column stores an 8-byte floating-point value in SQLite, so a decimal
            // or money value is kept approximately here. For example, 0.1 is not stored exactly,
            // and digits beyond about 15 are lost. SQL Server keeps these types as exact decimals.
            type = Regex.Replace(type, @"^\s*(DECIMAL|NUMERIC|MONEY|SMALLMONEY)\b", "$1 REAL", RegexOptions.IgnoreCase);
            // NOCASE folds only the ASCII letters A to Z. Accented and non-Latin letters therefore
            // still compare case-sensitively here, unlike SQL Server's default case-insensitive
            // collation.
            return IsText(type) ? type + " COLLATE NOCASE" : type;
        }

        public static bool IsText(string type) => Regex.IsMatch(type, "CHAR|TEXT|XML|UNIQUEIDENTIFIER|SYSNAME", RegexOptions.IgnoreCase);

        /// <summary>The sys.types row and lengths for a declared column type such as NVARCHAR(50) or DECIMAL(10,2) (or
        /// DECIMAL REAL(10,2), as Declare gives it).</summary>
        public static TypeRow Describe(string declared)
        {
            var m = Regex.Match(declared ?? "", @"^\s*(\w+)(?:\s+REAL)?\s*(?:\(\s*(-?\d+)\s*(?:,\s*(\d+)\s*)?\))?");
            string name = m.Groups[1].Value.ToLowerInvariant();
            name = name == "integer" ? "int" : name == "character" ? "char" : name == "double" ? "float" : name;
            // A type name that is not in SystemTypes is described as sql_variant. SQL Server would
            // instead reject an unknown data type.
            var row = SystemTypes.FirstOrDefault(t => t.Name == name) ?? SystemTypes.First(t => t.Name == "sql_variant");
            var r = new TypeRow { Name = row.Name, SystemId = row.SystemId, UserId = row.UserId, MaxLength = row.MaxLength, Precision = row.Precision, Scale = row.Scale };
            // A bare DECIMAL or NUMERIC skips this branch and keeps the sys.types row's precision
            // 38, scale 38 and length 17. In SQL Server, a bare decimal means decimal(18,0) with 9
            // bytes.
            if (m.Groups[2].Success)
            {
                int n = int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
                // Only decimal/numeric and the char/binary names read the number in parentheses. A
                // number after time, datetime2, datetimeoffset or float leaves the row unchanged,
                // so datetime2(3) keeps scale 7 and length 8. SQL Server gives datetime2(3) scale
                // 3 and 7 bytes, and treats float(24) as real.
                if (name == "decimal" || name == "numeric") { r.Precision = n; r.Scale = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0; r.MaxLength = n < 10 ? 5 : n < 20 ? 9 : n < 29 ? 13 : 17; }
                else if (name.Contains("char") || name.Contains("binary")) r.MaxLength = n < 0 ? -1 : name.StartsWith("n") ? n * 2 : n;
            }
            else if (name == "varchar" || name == "char" || name == "binary" || name == "varbinary") r.MaxLength = 1;
            else if (name == "nvarchar" || name == "nchar") r.MaxLength = 2;
            return r;
        }

        /// <summary>Creates the catalog of a new database (and the server-scoped views when it is master).</summary>
        public static void Create(Session s, string db, bool master)
        {
            s.Sql("SAVEPOINT catalog");   // one transaction for the whole catalog, within or without the session's
            // When master is true, the server-scoped tables are created but Create adds no rows to
            // them. In SQL Server, sys.databases always lists master and sys.server_principals
            // always lists the sa login.
            foreach (var view in master ? DatabaseViews.Concat(ServerViews) : DatabaseViews)
            {
                int p = view.IndexOf('(');
                var cols = view.Substring(p + 1, view.Length - p - 2).Split(new[] { ", " }, StringSplitOptions.None)
                    .Select(c => { int sp = c.IndexOf(' '); return c.Substring(0, sp) + " " + Declare(c.Substring(sp + 1)); });
                s.Sql("CREATE TABLE " + Session.Table(db, "sys", view.Substring(0, p)) + " (" + string.Join(", ", cols) + ")");
            }
            string now = Session.Now();
            // Only these four schemas are added. SQL Server's sys.schemas also has one schema for
            // each fixed database role, from db_owner through db_denydatawriter.
            string[] schemas = { "dbo", "guest", "INFORMATION_SCHEMA", "sys" };
            for (int i = 0; i < schemas.Length; i++)
            {
                s.Sql("INSERT INTO " + Session.Table(db, "sys", "schemas") + " VALUES (@p0, @p1, @p1)", schemas[i], i + 1);
                s.Sql("INSERT INTO " + Session.Table(db, "sys", "database_principals") + " VALUES (@p0, @p1, 'S', 'SQL_USER', @p2, @p3, @p3, NULL, @p4, 0, NULL, @p5)",
                    schemas[i], i + 1, i == 1 ? "guest" : "dbo", now, i == 0 ? new byte[] { 1 } : null, i == 0 ? 1 : 0);   // dbo is sa's user
            }
            string[] roles = { "public", "db_owner", "db_accessadmin", "db_securityadmin", "db_ddladmin", "db_backupoperator", "db_datareader", "db_datawriter", "db_denydatareader", "db_denydatawriter" };
            int[] roleIds = { 0, 16384, 16385, 16386, 16387, 16389, 16390, 16391, 16392, 16393 };
            for (int i = 0; i < roles.Length; i++)
                s.Sql("INSERT INTO " + Session.Table(db, "sys", "database_principals") + " VALUES (@p0, @p1, 'R', 'DATABASE_ROLE', NULL, @p2, @p2, 1, NULL, @p3, NULL, NULL)", roles[i], roleIds[i], now, i > 0);
            // Every type row gets is_nullable 1, although SQL Server lists sysname as not
            // nullable.
            foreach (var t in SystemTypes)
                s.Sql("INSERT INTO " + Session.Table(db, "sys", "types") + " VALUES (@p0, @p1, @p2, 4, NULL, @p3, @p4, @p5, @p6, 1, 0, @p7, 0, 0, 0)",
                    t.Name, t.SystemId, t.UserId, t.MaxLength, t.Precision, t.Scale, IsText(t.Name) && t.Name != "uniqueidentifier" ? Session.Collation : null, t.SystemId == 240);
            s.Sql("RELEASE catalog");
        }
    }
}
