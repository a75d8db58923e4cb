using System;
using System.IO;
using Devart.Data.SqlServer;
using Xunit;
using Xunit.Abstractions;

namespace SytaTor.Tests
{
	public class ScratchTests
	{
		private readonly ITestOutputHelper output;
		public ScratchTests(ITestOutputHelper output) { this.output = output; }

		[Fact]
		public void Scratch()
		{
			string script = Path.GetTempFileName();
			File.WriteAllText(script, "CREATE DATABASE Shop;\nGO\nUSE Shop;\nGO\nCREATE TABLE dbo.Orders (OrderId INT NOT NULL CONSTRAINT PK_Orders PRIMARY KEY, CustomerId INT NOT NULL);\nCREATE INDEX IX_C ON dbo.Orders (CustomerId);\nGO\n");
			using (var c = new SqlConnection("Data Source=scratch" + Guid.NewGuid().ToString("N") + ";Initial Catalog=Shop;Seed Script=" + script))
			{
				c.Open();
				foreach (string sql in File.ReadAllText("/tmp/scratch.sql").Split(new[] { "\n---\n" }, StringSplitOptions.RemoveEmptyEntries))
				{
					try
					{
						using (var cmd = c.CreateCommand())
						{
							cmd.CommandText = sql;
							var p = cmd.CreateParameter(); p.ParameterName = "@parent"; p.Value = DBNull.Value; cmd.Parameters.Add(p);
							using (var r = cmd.ExecuteReader())
							{
								while (r.Read())
								{
									var vals = new object[r.FieldCount]; r.GetValues(vals);
									output.WriteLine(string.Join(" | ", vals));
								}
							}
						}
					}
					catch (Exception e) { output.WriteLine("ERR " + e.Message); }
					output.WriteLine("---");
				}
			}
		}
	}
}
