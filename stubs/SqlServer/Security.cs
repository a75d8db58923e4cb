// Stands in for SQL Server's security statements: logins, users, roles and schemas altered (ALTER LOGIN / USER /
// ROLE / APPLICATION ROLE / SERVER ROLE, ALTER AUTHORIZATION) and permissions granted, denied and revoked (GRANT,
// DENY, REVOKE), carried out on the catalog views (sys.server_principals, sys.sql_logins, sys.server_role_members,
// sys.server_permissions, sys.database_principals, sys.database_role_members, sys.database_permissions, sys.schemas).
// Also the fixed rows of the server's security catalog: its roles, languages and built-in permissions.
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System;
using Devart.Data.SqlServer;

namespace SqlServerStandIn
{
    sealed partial class Session
    {
        static readonly string[] ServerRoles = { "securityadmin", "serveradmin", "setupadmin", "processadmin", "diskadmin", "dbcreator", "bulkadmin" };
        /// <summary>
        /// Only six languages are seeded, with langid 0 to 5 in this order, whereas SQL Server
        /// ships many more languages and numbers them by its own fixed list, so ids past the first
        /// two need not match a real server.
        /// </summary>
        static readonly string[] Languages = { "us_english|English", "Deutsch|German", "Français|French", "Español|Spanish", "Italiano|Italian", "British|British English" };
        /// <summary>
        /// These lists are a subset of SQL Server's built-in permissions. A GRANT, DENY or REVOKE
        /// naming a real permission missing here fails in Permission with error 102, where SQL
        /// Server would accept it.
        /// </summary>
        static readonly Dictionary<string, string> BuiltinPermissions = new Dictionary<string, string> {
            { "SERVER", "ADMINISTER BULK OPERATIONS|ALTER ANY CONNECTION|ALTER ANY CREDENTIAL|ALTER ANY DATABASE|ALTER ANY LOGIN|ALTER ANY SERVER ROLE|ALTER SERVER STATE|ALTER SETTINGS|AUTHENTICATE SERVER|CONNECT ANY DATABASE|CONNECT SQL|CONTROL SERVER|CREATE ANY DATABASE|CREATE SERVER ROLE|SHUTDOWN|VIEW ANY DATABASE|VIEW ANY DEFINITION|VIEW SERVER STATE" },
            { "DATABASE", "ALTER|ALTER ANY APPLICATION ROLE|ALTER ANY ROLE|ALTER ANY SCHEMA|ALTER ANY USER|BACKUP DATABASE|CONNECT|CONTROL|CREATE FUNCTION|CREATE PROCEDURE|CREATE ROLE|CREATE SCHEMA|CREATE TABLE|CREATE VIEW|DELETE|EXECUTE|INSERT|REFERENCES|SELECT|SHOWPLAN|UPDATE|VIEW DEFINITION" },
            { "SCHEMA", "ALTER|CONTROL|DELETE|EXECUTE|INSERT|REFERENCES|SELECT|TAKE OWNERSHIP|UPDATE|VIEW DEFINITION" },
            { "OBJECT", "ALTER|CONTROL|DELETE|EXECUTE|INSERT|RECEIVE|REFERENCES|SELECT|TAKE OWNERSHIP|UPDATE|VIEW CHANGE TRACKING|VIEW DEFINITION" } };

        /// <summary>The fixed rows of master's security catalog: server roles, sa's membership and policy, languages, built-in permissions.</summary>
        public static void SeedSecurity(Session s)
        {
            string now = Now();
            for (int i = 0; i < ServerRoles.Length; i++)
                s.Sql("INSERT INTO " + Sys("master", "server_principals") + " (name, principal_id, sid, type, type_desc, is_disabled, create_date, modify_date) VALUES (@p0, @p1, @p2, 'R', 'SERVER_ROLE', 0, @p3, @p3)",
                    ServerRoles[i], i + 4, new[] { (byte)(i + 4) }, now);
            s.Sql("INSERT INTO " + Sys("master", "server_role_members") + " VALUES (3, 1)");
            // The sa row is seeded with a NULL password hash. ALTER LOGIN sa WITH PASSWORD = p
            // OLD_PASSWORD = o therefore compares against an empty array, and fails for any old
            // password.
            s.Sql("INSERT INTO " + Sys("master", "sql_logins") + " VALUES (1, 'sa', 1, 0, NULL)");
            for (int i = 0; i < Languages.Length; i++)
                s.Sql("INSERT INTO " + Sys("master", "syslanguages") + " VALUES (@p0, @p1, @p2)", i, Languages[i].Split('|')[0], Languages[i].Split('|')[1]);
            foreach (var permissionClass in BuiltinPermissions)
                foreach (string name in permissionClass.Value.Split('|'))
                    s.Sql("INSERT INTO " + Sys("master", "fn_builtin_permissions") + " (class_desc, permission_name) VALUES (@p0, @p1)", permissionClass.Key, name);
        }

        /// <summary>The hash a login's or user's password is kept as.</summary>
        static byte[] PasswordHash(string password)
        {
            // The password is kept as an unsalted SHA-256 of its UTF-16 text, unlike SQL Server,
            // which stores a salted hash. Equal passwords therefore give equal password_hash
            // values here.
            using (var sha = SHA256.Create())
                return sha.ComputeHash(Encoding.Unicode.GetBytes(password ?? ""));
        }

        /// <summary>The values of a WITH list: WITH A = x, B = y ... (keys upper-cased; ON/OFF and names as written).</summary>
        static Dictionary<string, Token> WithOptions(List<Token> t, int from)
        {
            var options = new Dictionary<string, Token>(StringComparer.OrdinalIgnoreCase);
            int with = t.FindIndex(from, x => x.Is("WITH"));
            if (with < 0) return options;
            for (int k = with + 1; k + 2 < t.Count; k++)
                if (t[k].Kind == TokenKind.Word && t[k + 1].IsSym("="))
                    options[t[k].Text] = t[k + 2];
            return options;
        }

        static bool On(Token value) => value != null && value.Is("ON");

        object LoginId(string name) => Scalar("SELECT principal_id FROM " + Sys("master", "server_principals") + " WHERE name = @p0", name);

        object PrincipalId(string db, string name) => Scalar("SELECT principal_id FROM " + Sys(db, "database_principals") + " WHERE name = @p0", name);

        object CredentialId(string name) => Scalar("SELECT credential_id FROM " + Sys("master", "credentials") + " WHERE name = @p0", name)
            ?? throw new SqlException("Cannot find the credential '" + name + "', because it does not exist or you do not have permission.", 15151);

        /// <summary>CREATE LOGIN name { WITH PASSWORD = ... [, options] | FROM WINDOWS [WITH options] | FROM CERTIFICATE c | FROM ASYMMETRIC KEY k }</summary>
        void CreateLogin(List<Token> t, int i)
        {
            string name = t[i].Text;
            if (LoginId(name) != null)
                throw new SqlException("The server principal '" + name + "' already exists.", 15025);
            string type = "S", desc = "SQL_LOGIN";
            if (i + 2 < t.Count && t[i + 1].Is("FROM"))
            {
                if (t[i + 2].Is("WINDOWS")) { type = "U"; desc = "WINDOWS_LOGIN"; }
                else if (t[i + 2].Is("CERTIFICATE")) { type = "C"; desc = "CERTIFICATE_MAPPED_LOGIN"; }
                else if (t[i + 2].Is("ASYMMETRIC")) { type = "K"; desc = "ASYMMETRIC_KEY_MAPPED_LOGIN"; }
            }
            var options = WithOptions(t, i);
            if (type == "S" && !options.ContainsKey("PASSWORD"))
                throw new SqlException("Incorrect syntax near '" + name + "'. A SQL Server login needs a password.", 102);
            int id = NewId("master", "server_principals", "principal_id", 256);
            object credential = options.TryGetValue("CREDENTIAL", out var c) ? CredentialId(c.Text) : null;
            Sql("INSERT INTO " + Sys("master", "server_principals") + " VALUES (@p0, @p1, @p2, @p3, @p4, 0, @p5, @p5, @p6, @p7, @p8)",
                name, id, BitConverter.GetBytes(id), type, desc, Now(), options.TryGetValue("DEFAULT_DATABASE", out var db) ? db.Text : "master",
                options.TryGetValue("DEFAULT_LANGUAGE", out var language) ? language.Text : "us_english", credential);
            if (type == "S")
                Sql("INSERT INTO " + Sys("master", "sql_logins") + " VALUES (@p0, @p1, @p2, @p3, @p4)", id, name,
                    !options.TryGetValue("CHECK_POLICY", out var policy) || On(policy), On(options.TryGetValue("CHECK_EXPIRATION", out var expiration) ? expiration : null),
                    PasswordHash(options["PASSWORD"].Text));
        }

        /// <summary>ALTER LOGIN name { ENABLE | DISABLE | WITH NAME = n, PASSWORD = p [OLD_PASSWORD = o], DEFAULT_DATABASE = d, DEFAULT_LANGUAGE = l, CHECK_POLICY = ON|OFF, CHECK_EXPIRATION = ON|OFF, CREDENTIAL = c | NO CREDENTIAL }</summary>
        void AlterLogin(List<Token> t, int i)
        {
            string name = t[i].Text;
            var id = LoginId(name) ?? throw new SqlException("Cannot alter the login '" + name + "', because it does not exist or you do not have permission.", 15151);
            string logins = Sys("master", "server_principals"), sqlLogins = Sys("master", "sql_logins");
            if (i + 1 < t.Count && t[i + 1].Is("ENABLE", "DISABLE"))
            {
                Sql("UPDATE " + logins + " SET is_disabled = @p0, modify_date = @p1 WHERE principal_id = @p2", t[i + 1].Is("DISABLE"), Now(), id);
                return;
            }
            var options = WithOptions(t, i);
            if (options.TryGetValue("PASSWORD", out var password))
            {
                if (options.TryGetValue("OLD_PASSWORD", out var old) && !PasswordHash(old.Text).SequenceEqual((byte[])Scalar("SELECT password_hash FROM " + sqlLogins + " WHERE principal_id = @p0", id) ?? new byte[0]))
                    throw new SqlException("Cannot alter the login '" + name + "', because the old password is not correct.", 15151);
                Sql("UPDATE " + sqlLogins + " SET password_hash = @p0 WHERE principal_id = @p1", PasswordHash(password.Text), id);
            }
            if (options.TryGetValue("CHECK_POLICY", out var policy)) Sql("UPDATE " + sqlLogins + " SET is_policy_checked = @p0 WHERE principal_id = @p1", On(policy), id);
            if (options.TryGetValue("CHECK_EXPIRATION", out var expiration)) Sql("UPDATE " + sqlLogins + " SET is_expiration_checked = @p0 WHERE principal_id = @p1", On(expiration), id);
            if (options.TryGetValue("DEFAULT_DATABASE", out var db)) Sql("UPDATE " + logins + " SET default_database_name = @p0 WHERE principal_id = @p1", db.Text, id);
            if (options.TryGetValue("DEFAULT_LANGUAGE", out var language)) Sql("UPDATE " + logins + " SET default_language_name = @p0 WHERE principal_id = @p1", language.Text, id);
            if (options.TryGetValue("CREDENTIAL", out var credential)) Sql("UPDATE " + logins + " SET credential_id = @p0 WHERE principal_id = @p1", CredentialId(credential.Text), id);
            if (t.Exists(x => x.Is("NO")) && t.Exists(x => x.Is("CREDENTIAL"))) Sql("UPDATE " + logins + " SET credential_id = NULL WHERE principal_id = @p0", id);
            if (options.TryGetValue("NAME", out var newName))
            {
                if (LoginId(newName.Text) != null) throw new SqlException("The server principal '" + newName.Text + "' already exists.", 15025);
                Sql("UPDATE " + logins + " SET name = @p0 WHERE principal_id = @p1", newName.Text, id);
                Sql("UPDATE " + sqlLogins + " SET name = @p0 WHERE principal_id = @p1", newName.Text, id);
            }
            Sql("UPDATE " + logins + " SET modify_date = @p0 WHERE principal_id = @p1", Now(), id);
        }

        /// <summary>DROP LOGIN name: the login, its password, memberships and permissions.</summary>
        void DropLogin(string name, bool ifExists)
        {
            var id = Scalar("SELECT principal_id FROM " + Sys("master", "server_principals") + " WHERE name = @p0 AND type <> 'R'", name);
            if (id == null)
            {
                if (ifExists) return;
                throw new SqlException("Cannot drop the login '" + name + "', because it does not exist or you do not have permission.", 15151);
            }
            Sql("DELETE FROM " + Sys("master", "server_role_members") + " WHERE member_principal_id = @p0", id);
            Sql("DELETE FROM " + Sys("master", "server_permissions") + " WHERE grantee_principal_id = @p0", id);
            Sql("DELETE FROM " + Sys("master", "sql_logins") + " WHERE principal_id = @p0", id);
            Sql("DELETE FROM " + Sys("master", "server_principals") + " WHERE principal_id = @p0", id);
        }

        /// <summary>ALTER USER name WITH NAME = n, DEFAULT_SCHEMA = s, LOGIN = l, PASSWORD = p [OLD_PASSWORD = o], DEFAULT_LANGUAGE = l</summary>
        void AlterUser(List<Token> t, int i, Frame f)
        {
            string name = t[i].Text, principals = Sys(f.Db, "database_principals");
            var id = PrincipalId(f.Db, name) ?? throw new SqlException("Cannot alter the user '" + name + "', because it does not exist or you do not have permission.", 15151);
            var options = WithOptions(t, i);
            if (options.TryGetValue("DEFAULT_SCHEMA", out var schema)) Sql("UPDATE " + principals + " SET default_schema_name = @p0 WHERE principal_id = @p1", schema.Text, id);
            if (options.TryGetValue("DEFAULT_LANGUAGE", out var language)) Sql("UPDATE " + principals + " SET default_language_name = @p0 WHERE principal_id = @p1", language.Is("NONE") ? null : language.Text, id);
            if (options.TryGetValue("LOGIN", out var login))
            {
                var sid = Scalar("SELECT sid FROM " + Sys("master", "server_principals") + " WHERE name = @p0", login.Text)
                    ?? throw new SqlException("'" + login.Text + "' is not a valid login or you do not have permission.", 15007);
                Sql("UPDATE " + principals + " SET sid = @p0, authentication_type = 1 WHERE principal_id = @p1", sid, id);
            }
            // Only authentication_type is set to 2. The password and any OLD_PASSWORD are ignored
            // and nothing is stored, whereas SQL Server keeps a contained user's password.
            if (options.TryGetValue("PASSWORD", out var password)) Sql("UPDATE " + principals + " SET authentication_type = 2 WHERE principal_id = @p0", id);
            if (options.TryGetValue("NAME", out var newName)) RenamePrincipal(f.Db, id, newName.Text);
            Sql("UPDATE " + principals + " SET modify_date = @p0 WHERE principal_id = @p1", Now(), id);
        }

        void RenamePrincipal(string db, object id, string name)
        {
            if (PrincipalId(db, name) != null) throw new SqlException("User, group, or role '" + name + "' already exists in the current database.", 15023);
            Sql("UPDATE " + Sys(db, "database_principals") + " SET name = @p0 WHERE principal_id = @p1", name, id);
        }

        /// <summary>ALTER ROLE r { ADD | DROP } MEMBER m, or ALTER ROLE r WITH NAME = n</summary>
        void AlterRole(List<Token> t, int i, Frame f)
        {
            if (!(i + 1 < t.Count && t[i + 1].Is("WITH"))) { RoleMember(t, i, f); return; }
            var id = Scalar("SELECT principal_id FROM " + Sys(f.Db, "database_principals") + " WHERE name = @p0 AND type = 'R'", t[i].Text)
                ?? throw new SqlException("Cannot alter the role '" + t[i].Text + "', because it does not exist or you do not have permission.", 15151);
            if (WithOptions(t, i).TryGetValue("NAME", out var name)) RenamePrincipal(f.Db, id, name.Text);
        }

        /// <summary>ALTER APPLICATION ROLE r WITH NAME = n, PASSWORD = p, DEFAULT_SCHEMA = s</summary>
        void AlterApplicationRole(List<Token> t, int i, Frame f)
        {
            var id = Scalar("SELECT principal_id FROM " + Sys(f.Db, "database_principals") + " WHERE name = @p0 AND type = 'A'", t[i].Text)
                ?? throw new SqlException("Cannot alter the application role '" + t[i].Text + "', because it does not exist or you do not have permission.", 15151);
            var options = WithOptions(t, i);
            // PASSWORD in the WITH list is ignored here, so an application role's password never
            // changes, unlike in SQL Server.
            if (options.TryGetValue("DEFAULT_SCHEMA", out var schema)) Sql("UPDATE " + Sys(f.Db, "database_principals") + " SET default_schema_name = @p0 WHERE principal_id = @p1", schema.Text, id);
            if (options.TryGetValue("NAME", out var name)) RenamePrincipal(f.Db, id, name.Text);
        }

        /// <summary>ALTER SERVER ROLE r { ADD | DROP } MEMBER login</summary>
        void ServerRoleMember(List<Token> t, int i)
        {
            var role = Scalar("SELECT principal_id FROM " + Sys("master", "server_principals") + " WHERE name = @p0 AND type = 'R'", t[i].Text)
                ?? throw new SqlException("Cannot alter the server role '" + t[i].Text + "', because it does not exist or you do not have permission.", 15151);
            var member = LoginId(t[i + 3].Text) ?? throw new SqlException("Cannot alter the server role '" + t[i].Text + "', because the login '" + t[i + 3].Text + "' does not exist.", 15151);
            if (t[i].Text.Equals("public", StringComparison.OrdinalIgnoreCase))
                throw new SqlException("Cannot alter the membership of the server role 'public'.", 15405);
            Sql("DELETE FROM " + Sys("master", "server_role_members") + " WHERE role_principal_id = @p0 AND member_principal_id = @p1", role, member);
            if (t[i + 1].Is("ADD")) Sql("INSERT INTO " + Sys("master", "server_role_members") + " VALUES (@p0, @p1)", role, member);
        }

        /// <summary>ALTER AUTHORIZATION ON { SCHEMA | ROLE }::name TO principal</summary>
        void AlterAuthorization(List<Token> t, int i, Frame f)
        {
            // t[i] is ON: ON class :: name TO principal
            string kind = t[i + 1].Upper, name = t[i + 3].Text, owner = t[i + 5].Text;
            var principal = PrincipalId(f.Db, owner) ?? throw new SqlException("Cannot find the user '" + owner + "', because it does not exist or you do not have permission.", 15151);
            if (kind == "SCHEMA")
            {
                if (Sql("UPDATE " + Sys(f.Db, "schemas") + " SET principal_id = @p0 WHERE name = @p1", principal, name) == 0)
                    throw new SqlException("Cannot find the schema '" + name + "', because it does not exist or you do not have permission.", 15151);
            }
            else if (kind == "ROLE")
            {
                if (Sql("UPDATE " + Sys(f.Db, "database_principals") + " SET owning_principal_id = @p0 WHERE name = @p1 AND type IN ('R', 'A')", principal, name) == 0)
                    throw new SqlException("Cannot find the role '" + name + "', because it does not exist or you do not have permission.", 15151);
            }
            else
                throw new SqlException("The SQL Server stand-in does not carry out ALTER AUTHORIZATION ON " + kind + ".", 50000);
        }

        /// <summary>
        /// GRANT perms [ON [class::]securable [(columns)]] TO principals [WITH GRANT OPTION]; DENY ... TO ...; REVOKE [GRANT OPTION FOR] perms
        /// [ON ...] {FROM | TO} principals [CASCADE]. Without ON, the permissions are the server's when the principals are logins (not users of
        /// the database), else the database's.
        /// </summary>
        void Permission(List<Token> t, Frame f)
        {
            string verb = t[0].Upper;
            int i = 1;
            bool grantOptionFor = verb == "REVOKE" && t.Count > 3 && t[1].Is("GRANT") && t[2].Is("OPTION") && t[3].Is("FOR");
            if (grantOptionFor) i = 4;
            int on = t.FindIndex(i, x => x.Is("ON")), to = t.FindIndex(i, x => x.Is("TO", "FROM"));
            if (to < 0) throw new SqlException("Incorrect syntax near '" + t[t.Count - 1].Text + "'.", 102);
            int end = on >= 0 && on < to ? on : to;
            var permissions = Lexer.SplitCommas(t, i, end).Select(p => string.Join(" ", p.TakeWhile(x => !x.IsSym("(")).Select(x => x.Text.ToUpperInvariant()))).ToList();
            var columns = new List<string>();
            string permissionClass = "DATABASE", securable = null;
            int classId = 0, major = 0;
            if (on >= 0 && on < to)
            {
                int k = on + 1;
                string kind = k + 1 < to && t[k + 1].IsSym("::") ? t[k].Upper : "OBJECT";
                if (t[k + 1].IsSym("::")) k += 2;
                var parts = Parts(t, ref k);
                securable = string.Join(".", parts);
                if (k + 1 < to && t[k + 1].IsSym("(")) columns = Lexer.SplitCommas(t, k + 2, Lexer.Close(t, k + 1)).Select(x => x[0].Text).ToList();
                switch (kind)
                {
                    case "SCHEMA":
                        permissionClass = "SCHEMA"; classId = 3;
                        major = Convert.ToInt32(SchemaId(f.Db, parts.Last()) ?? throw new SqlException("Cannot find the schema '" + securable + "', because it does not exist or you do not have permission.", 15151));
                        break;
                    case "DATABASE":
                        break;
                    case "OBJECT":
                        permissionClass = "OBJECT"; classId = 1;
                        var obj = Find(parts, f.Db) ?? throw new SqlException("Cannot find the object '" + securable + "', because it does not exist or you do not have permission.", 15151);
                        major = obj.Id;
                        break;
                    default:
                        throw new SqlException("The SQL Server stand-in does not carry out " + verb + " on " + kind + ".", 50000);
                }
            }
            // AS grantor and CASCADE are found only to end the grantee list and are otherwise
            // ignored. A REVOKE or DENY with CASCADE therefore leaves the permissions the grantee
            // passed on to others, unlike SQL Server.
            int last = t.FindIndex(to, x => x.Is("WITH", "CASCADE", "AS"));
            var grantees = Lexer.SplitCommas(t, to + 1, last < 0 ? t.Count : last).Select(x => x[0].Text).ToList();
            bool withGrant = verb == "GRANT" && last >= 0 && t[last].Is("WITH");
            Func<string, string, bool> builtin = (cls, permission) => Scalar("SELECT 1 FROM " + Sys("master", "fn_builtin_permissions") + " WHERE class_desc = @p0 AND permission_name = @p1", cls, permission) != null;
            foreach (string grantee in grantees)
                foreach (string permission in permissions)
                {
                    // Without ON, a server permission for a login (that is no user here) is the server's, and is granted in master only.
                    bool server = (on < 0 || on > to) && LoginId(grantee) != null && builtin("SERVER", permission) && (PrincipalId(f.Db, grantee) == null || !builtin("DATABASE", permission));
                    if (server && !f.Db.Equals("master", StringComparison.OrdinalIgnoreCase))
                        throw new SqlException("Permissions at the server scope can only be granted when the current database is master", 4621);
                    string db = server ? "master" : f.Db, table = server ? "server_permissions" : "database_permissions";
                    object id = server ? LoginId(grantee) : PrincipalId(f.Db, grantee);
                    if (id == null) throw new SqlException("Cannot find the user '" + grantee + "', because it does not exist or you do not have permission.", 15151);
                    string cls = server ? "SERVER" : permissionClass;
                    if (!builtin(cls, permission))
                        throw new SqlException("'" + permission + "' is not a permission of the " + cls.ToLowerInvariant() + " class.", 102);
                    foreach (int minor in columns.Count == 0 ? new[] { 0 } : columns.Select(c => Convert.ToInt32(Scalar("SELECT column_id FROM " + Sys(f.Db, "columns") + " WHERE object_id = @p0 AND name = @p1", major, c)
                        ?? throw new SqlException("Invalid column name '" + c + "'.", 207))))
                    {
                        string where = " WHERE class = @p0 AND major_id = @p1 AND minor_id = @p2 AND grantee_principal_id = @p3 AND permission_name = @p4";
                        object[] key = { server ? 100 : classId, major, minor, id, permission };
                        if (verb == "REVOKE")
                        {
                            if (grantOptionFor) Sql("UPDATE " + Sys(db, table) + " SET state = 'G', state_desc = 'GRANT'" + where + " AND state = 'W'", key);
                            else Sql("DELETE FROM " + Sys(db, table) + where, key);
                            continue;
                        }
                        string state = verb == "DENY" ? "D" : withGrant ? "W" : "G";
                        Sql("DELETE FROM " + Sys(db, table) + where, key);
                        // grantor_principal_id is always 1 here. SQL Server records the principal
                        // that granted the permission.
                        Sql("INSERT INTO " + Sys(db, table) + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, NULL, @p6, @p7, @p8)", key[0], server ? "SERVER" : permissionClass == "OBJECT" ? "OBJECT_OR_COLUMN" : permissionClass,
                            major, minor, id, 1, permission, state, state == "D" ? "DENY" : state == "W" ? "GRANT_WITH_GRANT_OPTION" : "GRANT");
                    }
                }
        }
    }
}
