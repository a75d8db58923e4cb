// TEMPORARY (codeanalysis branch, until the shell branch's Error List lands on main): the Error
// List pane of the shell stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell.Controls;

namespace Devart.Shell
{
	public enum ErrorCategory { None, Error, Warning, Hint, SchemaError, DataError }

	public interface IError
	{
		IErrorProvider Provider { get; }
		ErrorCategory Category { get; }
		string Description { get; }
		string Moniker { get; }
		object Value { get; }
		int Line { get; }
		int Column { get; }
	}

	public interface IErrorProvider
	{
		IError AddError(ErrorCategory category, string description, string moniker, object value);
		void NavigateToError(IError error);
		void OnRemoveError(IError error);
		bool CanNavigate(IError error);
	}

	public interface IErrorListService
	{
		IToolWindow Window { get; }
		int Count { get; }
		IEnumerable<IError> Errors { get; }
		void Add(IError error);
		void RemoveErrors(IErrorProvider provider);
		void RemoveErrors(string moniker);
	}

	internal sealed class ErrorListService : IErrorListService
	{
		public static readonly Guid Id = new Guid("D78612C7-9962-4B83-95D9-268046DAD23A");
		private readonly List<IError> errors = new List<IError>();
		private readonly ErrorListControl control = new ErrorListControl();

		public ErrorListService(WindowService windows)
		{
			Window = windows.Add(Id, control, "Error List");
		}

		public IToolWindow Window { get; private set; }
		public int Count { get { return errors.Count; } }
		public IEnumerable<IError> Errors { get { return errors; } }

		public void Add(IError error)
		{
			errors.Add(error);
			control.Show(errors);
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
			foreach (IError error in errors.Where(match).ToList())
			{
				errors.Remove(error);
				if (error.Provider != null)
					error.Provider.OnRemoveError(error);
			}
			control.Show(errors);
		}
	}

	internal sealed class ErrorListControl : ToolWindowControl
	{
		public readonly ListView List = new ListView { Name = "errors", View = View.Details, FullRowSelect = true, Dock = DockStyle.Fill };

		public ErrorListControl()
		{
			Text = "Error List";
			foreach (string column in new[] { "Category", "Description", "File", "Line", "Column" })
				List.Columns.Add(column, 120);
			List.DoubleClick += (s, e) =>
			{
				IError error = List.SelectedItems.Count == 0 ? null : (IError)List.SelectedItems[0].Tag;
				if (error != null && error.Provider != null && error.Provider.CanNavigate(error))
					error.Provider.NavigateToError(error);
			};
			Controls.Add(List);
		}

		public void Show(IEnumerable<IError> errors)
		{
			List.Items.Clear();
			foreach (IError error in errors)
				List.Items.Add(new ListViewItem(new[] { error.Category.ToString(), error.Description, error.Moniker, error.Line.ToString(), error.Column.ToString() }) { Tag = error });
		}
	}
}

namespace Devart.Shell.Utils
{
	/// <summary>An error of the list; a TextSpan value places it at its start (one-based).</summary>
	public class Error : IError
	{
		public Error(IErrorProvider provider, ErrorCategory category, string description, string moniker, object value)
		{
			Provider = provider;
			Category = category;
			Description = description;
			Moniker = moniker;
			Value = value;
			if (value is TextSpan)
			{
				Line = ((TextSpan)value).StartLine;
				Column = ((TextSpan)value).StartColumn;
			}
		}

		public IErrorProvider Provider { get; private set; }
		public ErrorCategory Category { get; private set; }
		public string Description { get; private set; }
		public string Moniker { get; private set; }
		public object Value { get; private set; }
		public int Line { get; private set; }
		public int Column { get; private set; }
	}
}
