// Stands in for SQL Server's extended events firing: sp_trace_generate_event fires sqlserver.user_event in every
// started event session that has it. The event's XML, with the actions the session collects that the stand-in knows,
// goes to the session's file target, where sys.fn_xe_file_target_read_file reads it. The sessions' predicates are
// kept as text and not evaluated.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;
using System;
using Devart.Data.SqlServer;

namespace SqlServerStandIn
{
    sealed partial class Session
    {
        /// <summary>sp_trace_generate_event @eventid, @userinfo, @userdata</summary>
        void GenerateUserEvent(List<List<Token>> args, Frame f)
        {
            var declared = Lexer.Tokenize("@eventid INT = NULL, @userinfo NVARCHAR(128) = NULL, @userdata VARBINARY(8000) = NULL");
            var call = new Frame { Db = f.Db, Results = f.Results, Source = f.Source };
            BindArguments(Module.ReadParams(declared, 0, declared.Count), args, f, call, "sp_trace_generate_event");
            object[] values = { call.Vars["@eventid"].Value, call.Vars["@userinfo"].Value, call.Vars["@userdata"].Value };
            int eventId = Convert.ToInt32(values[0], CultureInfo.InvariantCulture);
            // Each event's file_offset is one more than the largest already stored for that file,
            // starting at 1. In SQL Server, file_offset is the byte offset in the file of the
            // buffer that holds the event.
            if (eventId < 82 || eventId > 91)
                throw new SqlException("Event IDs 82 through 91 are the user-configurable events.", 19064);
            foreach (var target in Rows("SELECT s.event_session_id, e.event_id, t.event_session_address, t.target_data, p.guid, p.module_guid FROM master.\"sys.dm_xe_sessions\" x"
                + " JOIN master.\"sys.server_event_sessions\" s ON s.name = x.name JOIN master.\"sys.server_event_session_events\" e ON e.event_session_id = s.event_session_id"
                + " JOIN master.\"sys.dm_xe_session_targets\" t ON t.event_session_address = x.address AND t.target_name IN ('event_file', 'asynchronous_file_target')"
                + " LEFT JOIN master.\"sys.dm_xe_packages\" p ON p.name = e.package WHERE e.name = 'user_event' AND e.package = 'sqlserver'"))
            {
                string data = (string)target[3];
                string file = (string)System.Xml.Linq.XElement.Parse(data).Element("File").Attribute("name");
                var xml = new StringBuilder();
                xml.Append("<event name=\"user_event\" package=\"sqlserver\" timestamp=\"").Append(DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture)).Append("\">");
                string hex = values[2] is byte[] bytes ? BitConverter.ToString(bytes).Replace("-", "") : null;
                Data(xml, "data", "event_id", eventId.ToString(CultureInfo.InvariantCulture));
                Data(xml, "data", "user_info", values[1] == null ? null : Convert.ToString(values[1], CultureInfo.InvariantCulture));
                Data(xml, "data", "user_data", hex);
                foreach (var action in Rows("SELECT name, package FROM master.\"sys.server_event_session_actions\" WHERE event_session_id = @p0 AND event_id = @p1", target[0], target[1]))
                    Data(xml, "action", (string)action[0], ActionValue((string)action[0], f), (string)action[1]);
                xml.Append("</event>");
                var offset = Scalar("SELECT MAX(file_offset) FROM master.\"sys.fn_xe_file_target_read_file\" WHERE file_name = @p0", file);
                Sql("INSERT INTO master.\"sys.fn_xe_file_target_read_file\" VALUES (@p0, @p1, 'user_event', @p2, @p3, @p4)",
                    target[5], target[4], xml.ToString(), file, offset == null ? 1L : Convert.ToInt64(offset) + 1);
                int logged = Convert.ToInt32(Scalar("SELECT COUNT(*) FROM master.\"sys.fn_xe_file_target_read_file\" WHERE file_name = @p0", file));
                Sql("UPDATE master.\"sys.dm_xe_session_targets\" SET target_data = @p0 WHERE event_session_address = @p1 AND target_name IN ('event_file', 'asynchronous_file_target')",
                    System.Text.RegularExpressions.Regex.Replace(data, "logged=\"\\d+\"", "logged=\"" + logged + "\""), target[2]);
            }
        }

        /// <summary>What the stand-in knows of an action's value in this session; null for an action it doesn't know.</summary>
        object ActionValue(string action, Frame f)
        {
            switch (action)
            {
                case "sql_text": return f.Source;
                case "session_id": return Spid;
                case "database_name": return CurrentDb;
                case "database_id": return Scalar("SELECT database_id FROM master.\"sys.databases\" WHERE name = @p0", CurrentDb);
                case "username": case "server_principal_name": return Login;
                // An action that yields null gets no element at all, because Data skips null
                // values. SQL Server writes every action the session collects.
                default: return null;
            }
        }

        static void Data(StringBuilder xml, string element, string name, object value, string package = null)
        {
            if (value == null) return;
            xml.Append('<').Append(element).Append(" name=\"").Append(name).Append('"');
            if (package != null) xml.Append(" package=\"").Append(package).Append('"');
            xml.Append("><value>").Append(SecurityElement.Escape(Convert.ToString(value, CultureInfo.InvariantCulture))).Append("</value></").Append(element).Append('>');
        }
    }
}
