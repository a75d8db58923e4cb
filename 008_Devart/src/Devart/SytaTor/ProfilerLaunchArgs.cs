using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.SqlServer;
using Devart.SytaTor.SqlServer.Trace.Template;
using Presentation;
using RollingFileLogging;

namespace Devart.SytaTor
{
	/// <summary>
	/// The settings of a trace: its session, the columns its document shows, its trace file, when it
	/// stops and how its server file rolls over. The wizard edits them; the document keeps and saves
	/// them.
	/// </summary>
	internal class ProfilerLaunchArgs
	{
		private readonly TraceSession session;
		private readonly List<KeyValuePair<string, Type>> columns;
		private bool traceFileUsed;
		private string traceFileName;

		public ProfilerLaunchArgs(TraceSession session, IEnumerable<KeyValuePair<string, Type>> columns)
		{
			Guard.ArgumentNotNull(session, "session");
			this.session = session;
			this.columns = columns.ToList();
			SessionSettings = new RollingFileOptions();
		}

		/// <summary>
		/// The settings the wizard's controller holds, for its session.
		/// </summary>
		public static ProfilerLaunchArgs Create(TraceSession session, TraceWizardController controller)
		{
			var settings = controller.GetTraceSettings();
			return new ProfilerLaunchArgs(session, controller.GetOptionsPanel().TemplateColumns.Select(c => new KeyValuePair<string, Type>(c.GetName(), c.GetDataType())))
			{
				traceFileUsed = settings.UseTraceFile,
				traceFileName = settings.TraceFileName,
				StopTraceEnabled = settings.StopTraceEnabled,
				StopTraceAt = settings.StopTraceAt,
				SessionSettings = controller.CreateRolloverSettings()
			};
		}

		/// <summary>
		/// The settings a saved document holds; the session is on the document's connection, and its
		/// events and actions that can't be read are left out.
		/// </summary>
		public static ProfilerLaunchArgs Load(XmlProfilerDocument document)
		{
			List<ProfilerTemplateException> errors;
			TraceSession session = document.Session.ConvertToXSession(out errors);
			session.SetConnection(new SqlConnection(document.Connection.ConnectionString));
			var args = new ProfilerLaunchArgs(session, (document.Columns ?? new List<XmlColumn>())
				.Select(c => new KeyValuePair<string, Type>(c.Name, Type.GetType(c.TypeName ?? string.Empty) ?? typeof(string))));
			if (document.TraceFile != null)
			{
				args.traceFileUsed = true;
				args.traceFileName = document.TraceFile.FileName;
			}
			if (document.StopSessionSettings != null)
			{
				args.StopTraceEnabled = document.StopSessionSettings.Enabled;
				args.StopTraceAt = document.StopSessionSettings.StopAt;
			}
			if (document.SessionSettings != null)
				args.SessionSettings = new RollingFileOptions
				{
					MaxFileSize = document.SessionSettings.MaxFileSize,
					RolloverFileEnabled = document.SessionSettings.RolloverFileEnabled,
					MaxRolloverFiles = document.SessionSettings.MaxRolloverFiles
				};
			return args;
		}

		public TraceSession GetSession()
		{
			return session;
		}

		public bool IsTraceFileUsed()
		{
			return traceFileUsed;
		}

		public string GetTraceFileName()
		{
			return traceFileName;
		}

		/// <summary>The events go to the file from now on.</summary>
		public void SetTraceFile(string fileName)
		{
			traceFileUsed = true;
			traceFileName = fileName;
		}

		public bool StopTraceEnabled { get; set; }

		public DateTime StopTraceAt { get; set; }

		public RollingFileOptions SessionSettings { get; set; }

		/// <summary>
		/// The names and value types of the columns the document shows, in order.
		/// </summary>
		public IEnumerable<KeyValuePair<string, Type>> GetColumns()
		{
			return columns;
		}
	}
}
