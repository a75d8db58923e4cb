/*
 * Tests SQL code analysis in two ways. Analyze drives the UI: it opens a new query document, runs
 * SQL > Analyze Code, waits on the Output window and the progress dialog, and reads that
 * document's rows from the Error List grid. Findings skips the UI: it builds an analyzer for every
 * rule of a default profile, parses the text, walks the tree with those analyzers and collects
 * rule findings and syntax errors in a FindingList. The UI reports one-based line and column, as
 * "Hint 1,8" for the star of SELECT *, while FindingList records zero-based spans with an
 * exclusive end, as "0,7-0,8".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor.CodeAnalysis;
using Devart.SytaTor.CodeAnalysis.SqlServer;
using ParseTreeAnalysis;
using Xunit;
using static SytaTor.Tests.ControlSearch;

namespace SytaTor.Tests
{
	public class CodeAnalysisTests
	{
		private const string OneFindingPerRule = "SELECT * FROM Orders WHERE Name LIKE '%son'\nCREATE TABLE Notes (Id int, Body ntext)";

		/// <summary>Opens File > New > SQL Query with the text, clicks SQL > Analyze Code and waits for the analysis to end.</summary>
		private static List<IError> Analyze(RunningShell shell, string text)
		{
			shell.Ui(() =>
			{
				shell.MenuItem("CRFileMenu", "CRFileNew", "NewSytaTorSqlQuery").PerformClick();
				((ISqlDocument)ServiceManager.Documents.ActiveDocument).Text = text;
				ToolStripMenuItem sql = shell.MenuItem("CRSqlMenu");
				// The SQL menu is dropped down before Analyze Code is checked for Enabled and
				// clicked, and it is hidden again afterwards.
				sql.ShowDropDown();
				ToolStripMenuItem analyze = shell.MenuItem("CRSqlMenu", "AnalyzeCode");
				Assert.True(analyze.Enabled);
				analyze.PerformClick();
				sql.HideDropDown();
			});
			string moniker = shell.Ui(() => ServiceManager.Documents.ActiveDocument.Moniker);
			// The analysis counts as done once the Output window holds a line for this moniker and
			// no ProgressDialog is open. WaitFor is given a non-null value when that holds and
			// null otherwise.
			shell.WaitFor(() => ServiceManager.Output.Text.Contains(moniker + ": ") && !Application.OpenForms.OfType<ProgressDialog>().Any() ? "done" : null);
			// Only rows whose IError carries this document's moniker are kept, so items that other
			// documents left in the Error List don't count.
			return shell.Ui(() => Find<DataGridView>(ServiceManager.ErrorList.Window.HostedControl, "errors").Rows.Cast<DataGridViewRow>()
				.Select(r => (IError)r.Tag).Where(e => e.Moniker == moniker).ToList());
		}

		private static string Describe(IError error)
		{
			return string.Format("{0} {1},{2} {3}", error.Category, error.Line, error.Column, error.Text);
		}

		[Fact]
		public void AnalyzeCodeListsEachFindingWithItsCategoryAndPosition()
		{
			using (var shell = new RunningShell())
			{
				List<IError> errors = Analyze(shell, OneFindingPerRule);
				Assert.Equal(new[]
				{
					"Hint 1,8 BP001: SELECT * is used",
					"Warning 1,38 PF001: LIKE pattern starts with a wildcard",
					"Warning 2,34 DEP001: TEXT, NTEXT or IMAGE data type is used"
				}, errors.Select(Describe));
				Assert.Contains("Warning (2, 34): DEP001", shell.Ui(() => ServiceManager.Output.Text));
				Assert.Single(shell.Ui(() => shell.MenuItem("CRSqlMenu").DropDownItems.OfType<ToolStripMenuItem>().Where(i => i.Name == "AnalyzeCode").ToList()));
			}
		}

		[Fact]
		public void ASyntaxErrorIsReportedAsOne()
		{
			using (var shell = new RunningShell())
			{
				IError error = Assert.Single(Analyze(shell, "SELECT Name\nFROM Orders WHERE"));
				Assert.Equal(ErrorCategory.Error, error.Category);
				Assert.Equal(2, error.Line);
				Assert.StartsWith("SyntaxError: ", error.Text);
			}
		}

		[Fact]
		public void CleanCodeReportsThatTheAnalysisIsComplete()
		{
			using (var shell = new RunningShell())
			{
				Assert.Empty(Analyze(shell, "SELECT Id, Name FROM Orders WHERE Name LIKE 'Jo%'"));
				Assert.Contains("Code analysis is complete", shell.Ui(() => ServiceManager.Output.Text));
			}
		}

		[Fact]
		public void TheProfileEditedInTheOptionsIsWhatTheNextAnalysisUses()
		{
			using (var shell = new RunningShell())
			{
				Form options = shell.OpenOptions();
				shell.Ui(() =>
				{
					ListBox pages = Find<ListBox>(options, "pages");
					pages.SelectedItem = pages.Items.Cast<object>().Single(p => p.ToString() == "Code Analysis");
					Button edit = Find<Button>(options, "btEdit");
					shell.Form.BeginInvoke((Action)edit.PerformClick);
				});
				var dialog = shell.WaitForForm<CodeAnalysisProfileEditDialog>();
				shell.Ui(() =>
				{
					TreeView rules = Find<TreeView>(dialog, "nodes");
					TreeNode[] nodes = rules.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>()).ToArray();
					// Unchecking the SELECT * rule and setting the LIKE rule to Error should drop
					// the Hint row and turn PF001 into an Error in the next analysis, as the
					// expectation below shows.
					nodes.Single(n => n.Text.StartsWith("SELECT *")).Checked = false;
					rules.SelectedNode = nodes.Single(n => n.Text.StartsWith("LIKE"));
					Find<ComboBox>(dialog, "editor").SelectedItem = "Error";
					Find<Button>(dialog, "btOk").PerformClick();
					options.Close();
				});
				shell.WaitUntilClosed(options);

				Assert.Equal(new[]
				{
					"Error 1,38 PF001: LIKE pattern starts with a wildcard",
					"Warning 2,34 DEP001: TEXT, NTEXT or IMAGE data type is used"
				}, Analyze(shell, OneFindingPerRule).Select(Describe));
			}
		}

		/// <summary>The findings of the rules on the text, walked as Analyze Code walks it.</summary>
		private static List<string> Findings(string text)
		{
			var profile = new CodeAnalysisProfile();
			profile.SetDefaults();
			var context = new FindingList();
			// Every rule is taken. Each rule's analyzer type is built through its parameterless
			// constructor and initialized with the shared context, so all findings land in one
			// FindingList.
			var analyzers = profile.GetRules((rule, info) => true).Select(rule =>
			{
				var analyzer = (ICodeAnalyzer)Activator.CreateInstance(rule.AnalyzerType);
				analyzer.Initialize(rule, context);
				return analyzer;
			}).ToList();
			var builder = new SqlSyntaxTreeBuilder();
			// Parse errors become analysis units in the same list, which is how SyntaxError
			// entries appear beside the rule findings.
			builder.Error += (s, e) => context.AddAnalysisUnit(new AnalysisUnit(e));
			new ParseTreeWalker(builder.BuildTree(text), CancellationToken.None).Walk(analyzers);
			return context.Units;
		}

		[Fact]
		public void EachRuleReportsOnlyWhatBreaksIt()
		{
			Assert.Equal(new[] { "BP001 0,7-0,8", "BP001 0,10-0,13" }, Findings("select *, o.* from dbo.Orders o"));
			Assert.Empty(Findings("SELECT o.Id, COUNT(*) FROM Orders AS o WHERE Name LIKE 'Jo%' OR Code NOT LIKE @pattern"));
			// Traced: N'_abc' starts at column 42 and ends before 49, so the span includes the N
			// prefix. A leading underscore counts as a wildcard, and NOT LIKE is checked as LIKE
			// is.
			Assert.Equal(new[] { "PF001 0,42-0,49", "PF001 1,15-1,19" }, Findings("SELECT Id FROM Orders WHERE Name NOT LIKE N'_abc'\n  OR Code LIKE '%1'"));
			// DEP001 finds [image] at 11-18, NText in mixed case and TEXT after a GO line, but not
			// varchar(max). Line numbers keep counting across batches.
			Assert.Equal(new[] { "DEP001 0,11-0,18", "DEP001 1,27-1,32", "DEP001 3,11-3,15" },
				Findings("DECLARE @a [image], @b varchar(max)\nCREATE TABLE t (c1 int, c2 NText NOT NULL)\nGO\nDECLARE @c TEXT"));
		}

		[Fact]
		public void SyntaxErrorsArePlacedAtTheirTokenAndTheRestIsStillAnalyzed()
		{
			List<string> findings = Findings("SELECT * FORM Orders\nSELECT Name FROM Orders WHERE Name LIKE '%a' AND");
			Assert.Contains("BP001 0,7-0,8", findings);
			Assert.Contains("SyntaxError 0,9-0,13", findings);
			Assert.Contains("SyntaxError 1,48-1,48", findings);
			Assert.Equal(new[] { "SyntaxError 0,7-0,11" }, Findings("SELECT FROM Orders"));
			Assert.Equal(new[] { "SyntaxError 0,16-0,16" }, Findings("SELECT Id, Name,"));
			Assert.Equal(new[] { "SyntaxError 1,0-1,2" }, Findings("SELECT Id,\nGO"));
			Assert.Equal(new[] { "SyntaxError 0,7-0,8" }, Findings("SELECT ;"));
		}

		private sealed class FindingList : ICodeAnalysisContext
		{
			public readonly List<string> Units = new List<string>();

			public void BeforeAnalysis() { }
			public void AfterAnalysis() { }

			public void AddAnalysisUnit(AnalysisUnit unit)
			{
				// Each unit is written as "RuleId startLine,startColumn-endLine,endColumn". Units
				// made from parse errors carry the rule Id SyntaxError.
				Units.Add(string.Format("{0} {1},{2}-{3},{4}", unit.Rule.Id, unit.Span.StartLine, unit.Span.StartColumn, unit.Span.EndLine, unit.Span.EndColumn));
			}
		}
	}
}
