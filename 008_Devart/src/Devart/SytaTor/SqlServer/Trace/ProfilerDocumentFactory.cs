using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Devart.Shell;

namespace Devart.SytaTor.SqlServer.Trace
{
	/// <summary>
	/// Makes profiler documents: new ones for the wizard's traces, and those saved in profiler files.
	/// </summary>
	[Guid("BC8D980D-7B02-493A-B551-F9D4EBD5FFC0")]
	internal class ProfilerDocumentFactory : IFileDocumentFactory
	{
		public string FileFilter
		{
			get { return "Profiler documents (*" + ProfilerDocument.Extension + ")|*" + ProfilerDocument.Extension; }
		}

		/// <summary>A file moniker is a profiler document only with the profiler's extension; any other moniker names a new trace.</summary>
		public Type GetDocumentType(string moniker)
		{
			if (ServiceManager.Documents.IsFileDocument(moniker))
				return IsProfilerFile(moniker) ? typeof(ProfilerDocument) : null;
			return typeof(ProfilerDocument);
		}

		public bool IsDocumentViewSupported(string moniker, string viewName)
		{
			return viewName == "Design";
		}

		public IPropertyProvider CreateDocData()
		{
			return new BaseDocData();
		}

		public IDocument CreateDocument(string moniker, ref string targetMoniker, bool doNotCreateData, Encoding encoding, IHierarchy hier, INode node, IPropertyProvider data)
		{
			IDocument document;
			if (!ServiceManager.Documents.IsFileDocument(moniker))
				document = new ProfilerDocument(moniker);
			else if (IsProfilerFile(moniker))
				document = ProfilerDocument.Open(moniker);
			else
				throw new NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "The file '{0}' is not a profiler document.", moniker));
			document.EditorFactoryId = GetType().GUID;
			return document;
		}

		private static bool IsProfilerFile(string fileName)
		{
			return string.Equals(Path.GetExtension(fileName), ProfilerDocument.Extension, StringComparison.OrdinalIgnoreCase);
		}
	}

	/// <summary>
	/// What the profiler sets up once its module attaches: the context menu its documents share.
	/// </summary>
	internal static class ProfilerBootstrap
	{
		public static ProfilerPopupProvider PopupProvider { get; private set; }

		public static void Initialize()
		{
			if (PopupProvider == null)
				PopupProvider = new ProfilerPopupProvider();
		}
	}
}
