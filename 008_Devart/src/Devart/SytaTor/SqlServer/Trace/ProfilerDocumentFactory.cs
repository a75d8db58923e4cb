using System;
using System.Runtime.InteropServices;
using Devart.Shell;
using QWauHm4MDiUOGxoIRgV;

namespace Devart.SytaTor.SqlServer.Trace
{
	/// <summary>
	/// Makes profiler documents: new ones for the wizard's traces, and those saved in profiler files.
	/// </summary>
	[Guid("BC8D980D-7B02-493A-B551-F9D4EBD5FFC0")]
	internal class ProfilerDocumentFactory : IDocumentFactory
	{
		public string FileFilter
		{
			get { return "Profiler documents (*" + ProfilerDocument.Extension + ")|*" + ProfilerDocument.Extension; }
		}

		public IDocument CreateDocument(string moniker, string fileName)
		{
			return fileName == null ? new ProfilerDocument(moniker) : ProfilerDocument.Open(fileName);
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
