using System.Collections.Generic;

namespace SearchHandlers
{
    /// <summary>
    /// Takes the tables and views of a database that a data search can look in.
    /// </summary>
    internal delegate void FindResultHandler(string database, IEnumerable<string> tables, IEnumerable<string> views);
}
