// Stands in for what SQL Server knows of its storage: sys.dm_db_partition_stats, filled from the data each time a
// statement reads it, and a row of sys.dm_db_index_physical_stats for each index. Each index of a user table has one
// partition; its rows are the table's, and its pages are those of the SQLite b-tree that holds it (the table's own for
// a heap or clustered index, else the index's).
using System.Collections.Generic;
using System.Linq;
using System;

namespace SqlServerStandIn
{
    sealed partial class Session
    {
        /// <summary>Fills a catalog view that is computed rather than kept as statements run.</summary>
        public void Compute(string db, string view)
        {
            if (view.Equals("dm_db_partition_stats", StringComparison.OrdinalIgnoreCase))
                PartitionStats(db);
            else if (view.Equals("dm_db_index_physical_stats", StringComparison.OrdinalIgnoreCase))
                IndexPhysicalStats(CurrentDb);
        }

        /// <summary>Gives each index of the database without a row in sys.dm_db_index_physical_stats one, unfragmented; of two
        /// rows of one partition, the one inserted last (a seed's) is kept.</summary>
        void IndexPhysicalStats(string db)
        {
            string stats = Sys("master", "dm_db_index_physical_stats");
            Sql("DELETE FROM " + stats + " WHERE rowid IN (SELECT s.rowid FROM " + stats + " s JOIN " + stats + " p ON p.database_id = s.database_id AND p.object_id = s.object_id "
                + "AND p.index_id = s.index_id AND p.partition_number = s.partition_number AND p.alloc_unit_type_desc = s.alloc_unit_type_desc AND p.rowid > s.rowid)");
            Sql("INSERT INTO " + stats + " (database_id, object_id, index_id, avg_fragmentation_in_percent) SELECT d.database_id, i.object_id, i.index_id, 0 FROM " + Sys(db, "indexes")
                + " i JOIN master.\"sys.databases\" d ON d.name = @p0 WHERE NOT EXISTS (SELECT 1 FROM " + stats + " p WHERE p.database_id = d.database_id AND p.object_id = i.object_id AND p.index_id = i.index_id)", db);
        }

        void PartitionStats(string db)
        {
            string q = Token.Quote(db);
            var pages = Rows("SELECT name, COUNT(*) FROM dbstat(@p0) GROUP BY name", db).ToDictionary(r => (string)r[0], r => Convert.ToInt64(r[1]));
            Sql("DELETE FROM " + Sys(db, "dm_db_partition_stats"));
            var indexes = Rows("SELECT i.object_id, i.index_id, i.name, s.name, o.name FROM " + Sys(db, "indexes") + " i JOIN " + Sys(db, "objects") + " o ON o.object_id = i.object_id JOIN "
                + Sys(db, "schemas") + " s ON s.schema_id = o.schema_id WHERE o.type = 'U'");
            foreach (var index in indexes)
            {
                int id = Convert.ToInt32(index[0]), indexId = Convert.ToInt32(index[1]);
                string table = SqliteName((string)index[3], (string)index[4]);
                long rows = Convert.ToInt64(Scalar("SELECT COUNT(*) FROM " + q + "." + Token.Quote(table)));
                string tree = indexId <= 1 ? table : IndexTree(db, table, id, indexId, (string)index[2]);
                pages.TryGetValue(tree, out long count);
                Sql("INSERT INTO " + Sys(db, "dm_db_partition_stats") + " VALUES (@p0, @p1, @p2, 1, @p3, @p3, @p3, @p4)", (long)id << 16 | (long)indexId, id, indexId, count, rows);
            }
        }

        /// <summary>The SQLite index of a nonclustered index: the one CREATE INDEX made by its name, else the one of a
        /// PRIMARY KEY or UNIQUE constraint on the same columns; the table when there is none.</summary>
        string IndexTree(string db, string table, int id, int indexId, string name)
        {
            string q = Token.Quote(db);
            if (Scalar("SELECT 1 FROM " + q + ".sqlite_master WHERE type = 'index' AND name = @p0", table + "." + name) != null)
                return table + "." + name;
            var columns = Rows("SELECT c.name FROM " + Sys(db, "index_columns") + " ic JOIN " + Sys(db, "columns") + " c ON c.object_id = ic.object_id AND c.column_id = ic.column_id "
                + "WHERE ic.object_id = @p0 AND ic.index_id = @p1 AND ic.is_included_column = 0 ORDER BY ic.key_ordinal", id, indexId).Select(r => (string)r[0]).ToList();
            foreach (var entry in Rows("PRAGMA " + q + ".index_list(" + Token.Quote(table) + ")").Where(r => (string)r[3] != "c"))
            {
                var keys = Rows("PRAGMA " + q + ".index_info(" + Token.Quote((string)entry[1]) + ")").Select(r => (string)r[2]);
                if (keys.SequenceEqual(columns, StringComparer.OrdinalIgnoreCase))
                    return (string)entry[1];
            }
            return table;
        }
    }
}
