using System;
using Devart.SytaTor;
using Devart.Shell.Utils;

namespace TraceProfiler
{
	/// <summary>
	/// Opens connections on a worker thread; Done comes on the UI thread once every connection is
	/// open, one has failed or the operation was cancelled.
	/// </summary>
	internal class ConnectionOpenOperation : AsyncOperation
	{
		private readonly IDataConnectionSupport[] connections;

		private ConnectionOpenOperation(IDataConnectionSupport[] connections)
			: base(null)
		{
			this.connections = connections;
			name = "Open connections";
		}

		/// <summary>
		/// Starts opening the connections that are closed; with wait, returns when they are open.
		/// </summary>
		public static ConnectionOpenOperation OpenConnections(IDataConnectionSupport[] connections, EventHandler<AsyncOperationEventArgs> done, bool wait)
		{
			Devart.Guard.ArgumentNotNull(connections, "connections");
			var operation = new ConnectionOpenOperation(connections);
			operation.Done += done;
			operation.Start(wait);
			return operation;
		}

		protected override void DoWork()
		{
			foreach (IDataConnectionSupport connection in connections)
			{
				if (CancelRequested)
					return;
				connection.Open();
			}
		}
	}
}
