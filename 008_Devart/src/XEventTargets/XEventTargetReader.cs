/*
 * Looks up one extended-event session target by session address and target name, loads its
 * target_data XML, and answers questions about it. The constructor validates the address and
 * builds the query once. Read runs the query through SqlExecutor and keeps the parsed XML as an
 * XPath navigator. GetLoggedWriteCount and TryGetFileName only read that navigator, so Read must
 * first find a row; otherwise they throw InvalidOperationException. Each Read call discards the
 * previous XML before querying again.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.XPath;

using Devart.Data.SqlServer;
using Devart.SytaTor.SqlServer.Trace;
using Devart.SytaTor.SqlServer.Trace.Data.Sql;

namespace XEventTargets
{
    /// <summary>
    /// Represent the xml content of target_data field from sys.dm_xe_session_targets dynamic view for the "File Target" type.
    /// </summary>
    internal class XEventTargetReader
    {
        /// <summary>
        /// The xml content of target_data
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private XPathNavigator _xmlTargetData;

        /// <summary>
        /// The connection for executing queries.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SqlConnection _connection;

        /// <summary>
        /// The query for extracting data from sys.dm_xe_session_targets dynamic view 
        /// </summary>
        private string _query;

        public XEventTargetReader(SqlConnection connection, EventTarget target, string eventSessionAddress)
        {
            if (string.IsNullOrEmpty(eventSessionAddress))
            {
                throw new ArgumentException("The address of event session can not be empty.");
            }

            // Accepts hex digits with an optional 0x or 0X prefix, so 0x1A2B and 1A2B pass, while
            // 0x alone fails because at least one digit is required. The address is placed in the
            // query without quotes.
            if (!Regex.IsMatch(eventSessionAddress, @"^(0[xX])?[0-9A-Fa-f]+$"))
            {
                throw new ArgumentException("The address of event session is not valid.");
            }

            // Single quotes are doubled because the name goes inside a quoted SQL literal, so a'b
            // becomes a''b. A null name is formatted as an empty string, giving target_name = ''.
            string targetName = target.Name == null ? null : target.Name.Replace("'", "''");

            this._connection = connection;
            this._query = string.Format(
@"SELECT
  target_data
FROM sys.dm_xe_session_targets
WHERE event_session_address = {0}
AND target_name = '{1}'", eventSessionAddress, targetName);
        }

        /// <summary>
        /// Read information about file target from DMV. 
        /// </summary>
        /// <returns>True if a target exists; false - otherwise.</returns>
        public bool Read()
        {
            // Cleared first so that a lookup that finds no row leaves the getters throwing instead
            // of answering from an earlier read.
            this._xmlTargetData = null;

            Boolean result = false;
            SqlExecutor.ExecuteReader(
                this._connection,
                this._query,
                delegate(IDataReader reader)
                {
                    // Only the first row is used; any further rows are ignored.
                    if (reader.Read()) 
                    {
                        System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(new System.IO.StringReader(reader.GetString(0)));
                        this._xmlTargetData = new XPathDocument(xmlReader).CreateNavigator();
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                });
            return result;
        }

        /// <summary>
        /// Gets the value indicate how many events have been written to target.
        /// </summary>
        public long GetLoggedWriteCount()
        {
            if (this._xmlTargetData == null)
            {
                throw new InvalidOperationException("Call the Read method before execute.");
            }

            // Selects the logged attribute of the Buffers element under the root element, whatever
            // the root is named; only the first match is read.
            XPathNodeIterator eventCountText = this._xmlTargetData.Select("/*/Buffers/@logged");
            if (!eventCountText.MoveNext())
            {
                throw new XEventException("Could not select the count of write to event file.");
            }

            long count;
            // Text that is empty, non-numeric or outside the long range fails here and ends in
            // XEventException.
            if (long.TryParse(eventCountText.Current.Value, out count))
            {
                return count;
            }

            throw new XEventException("Can't convert a string represent the count of write to integer value.");
        }

        public bool TryGetFileName(out string fileName)
        {
            if (this._xmlTargetData == null)
            {
                throw new InvalidOperationException("Call the Read method before execute.");
            }

            // Returns the first File element's name attribute. If there is no match, the method
            // returns false with a null name instead of throwing.
            XPathNodeIterator filePath = this._xmlTargetData.Select("/*/File/@name");
            if (filePath.MoveNext())
            {
                fileName = filePath.Current.Value;
                return true;
            }

            fileName = null;
            return false;
        }
    }
}
