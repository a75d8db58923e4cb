/*
 * Holds the shared state of one source-control session: the container, the UI task handler, the
 * error provider and the repositories and object lists that other code reads and writes through
 * its properties. The constructor creates the InstancePool that operations draw tasks from.
 * Dispose is the only place that pool is torn down.
 */
using System;
using System.Collections.Generic;

using Devart.SytaTor.VersionControl;
using Devart.Shell;
using InstancePools;
using TaskHandling;
using System.Collections;
using System.Windows.Forms;

namespace VersionControl.Session
{
	internal class VersionControlSession : IDisposable
	{
		private IIocContainer container; //IOC container
		private ITaskHandler userInterface;
		private IErrorProvider errorProvider;//error provider
		private InstancePool operationHost;
		/// <summary>
		/// Kept from construction and handed to the pool.
		/// </summary>
		private SourceControl.LinkModels.LinkModel linkModel;

		/// <summary>
		/// The repositories have no default and stay null until a caller assigns them.
		/// </summary>
		Devart.SytaTor.IDbObjectRepository sourceRepository;
		Devart.SytaTor.IDbObjectRepository targetRepository;
		Devart.SytaTor.IDbObjectRepository referenceRepository;
		/// <summary>
		/// These setters store the given list reference without copying it, so changes made through
		/// the caller's reference are visible here.
		/// </summary>
		System.Collections.Generic.IList<Devart.SytaTor.IDbObject> sourceObjects;
		System.Collections.Generic.IList<Devart.SytaTor.IDbObject> targetObjects;
		System.Collections.Generic.IList<Devart.SytaTor.IDbObject> checkedObjects;

		public VersionControlSession(IIocContainer container, SourceControl.LinkModels.LinkModel linkModel)
		{
			Container = container;
			this.linkModel = linkModel;
			// The pool receives both the link model and this session.
			OperationHost = new InstancePool(linkModel, this);
		}

		public void Dispose()
		{
			// The null check and reset make a second Dispose call a no-op; after disposal
			// OperationHost returns null.
			if (OperationHost != null)
			{
				OperationHost.Dispose();
				OperationHost = null;
			}
		}

		public IIocContainer Container
		{
			get { return container; }
			// Private setter: the container is fixed by the constructor.
			private set { container = value; }
		}

		public ITaskHandler UserInterface
		{
			get { return userInterface; }
			set { userInterface = value; }
		}

		//Error provider property
		public IErrorProvider ErrorProvider
		{
			get { return errorProvider; }
			set { errorProvider = value; }
		}

		public InstancePool OperationHost
		{
			get { return operationHost; }
			// Changed only by the constructor and by Dispose.
			private set { operationHost = value; }
		}

		public Devart.SytaTor.IDbObjectRepository SourceRepository
		{
			get { return sourceRepository; }
			set { sourceRepository = value; }
		}

		public Devart.SytaTor.IDbObjectRepository TargetRepository
		{
			get { return targetRepository; }
			set { targetRepository = value; }
		}

		public Devart.SytaTor.IDbObjectRepository ReferenceRepository
		{
			get { return referenceRepository; }
			set { referenceRepository = value; }
		}

		public System.Collections.Generic.IList<Devart.SytaTor.IDbObject> SourceObjects
		{
			get { return sourceObjects; }
			set { sourceObjects = value; }
		}

		public System.Collections.Generic.IList<Devart.SytaTor.IDbObject> TargetObjects
		{
			get { return targetObjects; }
			set { targetObjects = value; }
		}

		public System.Collections.Generic.IList<Devart.SytaTor.IDbObject> CheckedObjects
		{
			get { return checkedObjects; }
			set { checkedObjects = value; }
		}
	}
}
