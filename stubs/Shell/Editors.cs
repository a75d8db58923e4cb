// Stand-in for the maker's IDE shell framework (Devart.Shell): opening documents in editors, and
// the wait cursor. An editor factory is a class of the program (found by its GUID) that makes the
// document for a moniker.
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>Makes the document a moniker names.</summary>
	public interface IEditorFactory
	{
		IDocument CreateDocument(string moniker);
	}

	public interface IUIShell
	{
		/// <summary>
		/// Shows the document of the moniker, made by the editor factory when it isn't open, with the
		/// named view active; null when the factory makes none.
		/// </summary>
		IDocumentWindow OpenEditor(string moniker, string view, Guid editorFactoryId, object hierarchy, object itemId, object documentData, bool activate);
	}

	/// <summary>Shows that the shell is busy.</summary>
	public interface IWaitService
	{
		void Start();
		void Stop();
	}

	internal sealed class UIShell : IUIShell
	{
		private readonly Assembly assembly;

		public UIShell(Assembly assembly)
		{
			this.assembly = assembly;
		}

		public IDocumentWindow OpenEditor(string moniker, string view, Guid editorFactoryId, object hierarchy, object itemId, object documentData, bool activate)
		{
			IDocument document = ServiceManager.Documents.FindDocument(moniker);
			if (document == null)
			{
				Type type = AssemblyTypes.Of(assembly).FirstOrDefault(t => t.GUID == editorFactoryId && typeof(IEditorFactory).IsAssignableFrom(t));
				document = type == null ? null : ((IEditorFactory)Activator.CreateInstance(type, true)).CreateDocument(moniker);
				if (document == null)
					return null;
			}
			IDocumentWindow window = ServiceManager.Windows.CreateDocumentWindow(document);
			IDocumentView documentView;
			if (view != null && document.Views.TryGetValue(view, out documentView))
				window.ActiveView = documentView;
			if (activate)
				window.Activate();
			else
				window.Show();
			return window;
		}
	}

	/// <summary>The wait cursor, shown until every Start has its Stop.</summary>
	internal sealed class WaitService : IWaitService
	{
		private int count;

		public void Start()
		{
			if (count++ == 0)
				Application.UseWaitCursor = true;
		}

		public void Stop()
		{
			if (count > 0 && --count == 0)
				Application.UseWaitCursor = false;
		}
	}
}
