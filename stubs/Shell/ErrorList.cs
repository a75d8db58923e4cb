// Stand-in for the maker's IDE shell framework (Devart.Shell): the Error List pane. Documents that
// report errors are error providers; the pane lists the errors in a grid, and a double-click (or
// Enter) on a row hands the error back to its provider to navigate to it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell.Controls;

namespace Devart.Shell
{
	public enum ErrorCategory
	{
		Error,
		Warning,
		Hint,
		None,
		SchemaError,
		DataError
	}

	public interface IError
	{
		/// <summary>Who reported the error, and navigates to it; may be null.</summary>
		IErrorProvider Provider { get; }
		ErrorCategory Category { get; }
		string Text { get; }
		/// <summary>The name of the document the error is in.</summary>
		string Moniker { get; }
		/// <summary>The position of the error, as its span gives it; 0 without a span.</summary>
		int Line { get; }
		int Column { get; }
	}

	/// <summary>A document that reports errors to the Error List.</summary>
	public interface IErrorProvider
	{
		/// <summary>Creates an error at the value (a span or the provider's own item) and adds it to the list.</summary>
		IError AddError(ErrorCategory category, string text, string moniker, object value);
		bool CanNavigate(IError error);
		void NavigateToError(IError error);
		/// <summary>Told when the list drops the error.</summary>
		void OnRemoveError(IError error);
	}

	public interface IErrorListService
	{
		IToolWindow Window { get; }
		/// <summary>The number of errors in the list, of every provider.</summary>
		int Count { get; }
		void Add(IError error);
		void RemoveErrors(IErrorProvider provider);
		void RemoveErrors(string moniker);
	}

	internal sealed class ErrorListControl : ToolWindowControl
	{
		public readonly DataGridView Grid = new DataGridView
		{
			Name = "errors", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
			RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false,
			AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
		};

		public ErrorListControl()
		{
			Text = "Error List";
			Grid.Columns.Add("Category", "");
			Grid.Columns.Add("Description", "Description");
			Grid.Columns.Add("File", "File");
			Grid.Columns.Add("Line", "Line");
			Grid.Columns.Add("Column", "Column");
			Grid.Columns["Description"].FillWeight = 400;
			Grid.DoubleClick += (s, e) => Navigate();
			Grid.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { Navigate(); e.Handled = true; } };
			Controls.Add(Grid);
		}

		/// <summary>Hands the selected error to its provider.</summary>
		private void Navigate()
		{
			IError error = Grid.CurrentRow == null ? null : (IError)Grid.CurrentRow.Tag;
			if (error != null && error.Provider != null && error.Provider.CanNavigate(error))
				error.Provider.NavigateToError(error);
		}
	}

	internal sealed class ErrorListService : IErrorListService
	{
		/// <summary>The Error List pane's id.</summary>
		public static readonly Guid Id = new Guid("D78612C7-9962-4B83-95D9-268046DAD23A");
		private readonly ErrorListControl control = new ErrorListControl();

		public ErrorListService(WindowService windows)
		{
			Window = windows.Add(Id, control, "Error List");
		}

		public IToolWindow Window { get; private set; }

		public int Count
		{
			get { return control.Grid.Rows.Count; }
		}

		public void Add(IError error)
		{
			bool positioned = error.Line != 0 || error.Column != 0;
			int index = control.Grid.Rows.Add(error.Category, error.Text, error.Moniker, positioned ? (object)error.Line : null, positioned ? (object)error.Column : null);
			control.Grid.Rows[index].Tag = error;
		}

		public void RemoveErrors(IErrorProvider provider)
		{
			Remove(e => e.Provider == provider);
		}

		public void RemoveErrors(string moniker)
		{
			Remove(e => string.Equals(e.Moniker, moniker, StringComparison.OrdinalIgnoreCase));
		}

		private void Remove(Func<IError, bool> match)
		{
			foreach (DataGridViewRow row in control.Grid.Rows.Cast<DataGridViewRow>().Where(r => match((IError)r.Tag)).ToList())
			{
				control.Grid.Rows.Remove(row);
				IError error = (IError)row.Tag;
				if (error.Provider != null)
					error.Provider.OnRemoveError(error);
			}
		}
	}
}

namespace Devart.Shell.Utils
{
	/// <summary>An error of the Error List at a span of a document's text.</summary>
	public class Error : IError
	{
		public Error(IErrorProvider provider, ErrorCategory category, string text, string moniker, TextSpan span)
		{
			Provider = provider;
			Category = category;
			Text = text;
			Moniker = moniker;
			Span = span;
		}

		public IErrorProvider Provider { get; private set; }
		public ErrorCategory Category { get; private set; }
		public string Text { get; private set; }
		public string Moniker { get; private set; }
		/// <summary>Where the error is; null when it has no place in a text.</summary>
		public TextSpan Span { get; private set; }

		public int Line
		{
			get { return Span == null ? 0 : Span.Top; }
		}

		public int Column
		{
			get { return Span == null ? 0 : Span.Left; }
		}
	}
}
