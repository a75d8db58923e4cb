/*
 * Keeps a fixed number of reusable task instances per source control operation and hands them out
 * one at a time. Register sets up the slots for an operation, Acquire returns the first free
 * slot's task and creates it on first use, and Release frees the slot again by reference. One lock
 * object guards the slot flags during Acquire, Release and Dispose, and Dispose disposes every
 * task created so far.
 */
namespace InstancePools {
    using System;
    using System.Collections.Generic;
    using Devart;
    using OperationKinds;
    using SourceControl.LinkModels;
    using TaskCore;
    using VersionControl.Session;

    internal class InstancePool : IDisposable
    {
        /// <summary>
        /// Context and session are passed to each task the pool creates, so every task from one
        /// pool shares them.
        /// </summary>
        private LinkModel context;
        private VersionControlSession model;
        private object lockObject;
        /// <summary>
        /// One slot of an operation: its task type, the lazily created instance and whether that
        /// instance is handed out.
        /// </summary>
        private class PoolEntry
        {
            ExecutableTask task;
            Type taskType;
            bool isInUse;

            public ExecutableTask Task {
                get { return task; }
            }

            public void SetTask(ExecutableTask value) {
                task = value;
            }

            public Type TaskType {
                get { return taskType; }
            }

            public void SetTaskType(Type value) {
                taskType = value;
            }

            public bool IsInUse {
                get { return isInUse; }
            }

            public void SetInUse(bool value) {
                isInUse = value;
            }
        }
        /// <summary>
        /// Maps each registered operation to its fixed array of slots; set to null once the pool is
        /// disposed.
        /// </summary>
        private Dictionary<SourceControlOperation, PoolEntry[]> taskEntries;

        /// <summary>
        /// Current constructor with input parameters
        /// </summary>
        /// <param name="context">Link model passed to created tasks</param>
        /// <param name="model">Session passed to created tasks</param>
        public InstancePool(LinkModel context, VersionControlSession model)
        {
            this.context = context;
            this.model = model;
            taskEntries = new Dictionary<SourceControlOperation, PoolEntry[]>();
            lockObject = new object();
        }

        /// <summary>
        /// Release all grabbed resources
        /// </summary>
        public void Dispose()
        {
            InternalDispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Release all grabbed resources
        /// </summary>
        /// <param name="disposing">Controll dispose</param>
        private void InternalDispose(bool disposing)
        {
            if (disposing && taskEntries != null)
            {
                lock (lockObject)
                {
                    foreach (PoolEntry[] poolEntries in taskEntries.Values)
                    {
                        for (int i = 0; i < poolEntries.Length; i++)
                        {
                            // Slots that were never acquired have no task to dispose.
                            if (poolEntries[i].Task != null)
                            {
                                poolEntries[i].Task.Dispose();
                            }
                        }
                    }
                }
                taskEntries = null;
            }
        }

        /// <summary>
        /// Register task type for the operation
        /// </summary>
        /// <param name="id">Operation</param>
        /// <param name="type">Task type</param>
        /// <param name="count">Task instances counts</param>
        public void Register(SourceControlOperation id, Type type, int count = 1) {
            Guard.ArgumentNotNull(type, "type");

            // An operation can be registered once only; a second Register for the same id throws
            // instead of replacing its slots.
            if (taskEntries.ContainsKey(id))
            {
                throw new ArgumentException(id.ToString());
            }
            // Count sets how many instances can be out at once; for example Register(op, type, 2)
            // makes two slots, so two Acquire calls succeed and a third throws until one is
            // released. With count 0 every Acquire throws.
            PoolEntry[] entries = new PoolEntry[count];
            for (int i = 0; i < count; i++)
            {
                PoolEntry entry = new PoolEntry();
                entry.SetTaskType(type);
                entries[i] = entry;
            }
            taskEntries.Add(id, entries);
        }

        /// <summary>
        /// Returns free task instance for the operation
        /// </summary>
        /// <param name="id">Operation</param>
        /// <returns></returns>
        public ExecutableTask Acquire(SourceControlOperation id)
        {
            // An unregistered operation throws ArgumentException, unlike a registered one whose
            // slots are all busy.
            if (!taskEntries.ContainsKey(id))
            {
                throw new ArgumentException(id.ToString());
            }
            lock (lockObject)
            {
                foreach (PoolEntry entry in taskEntries[id])
                {
                    if (!entry.IsInUse)
                    {
                        if (entry.Task == null) {
                            // The task type needs a constructor taking the link model and session;
                            // the instance is kept and handed out again after later releases.
                            entry.SetTask((ExecutableTask)Activator.CreateInstance(entry.TaskType, context, model));
                        }
                        entry.SetInUse(true);
                        return entry.Task;
                    }
                }
            }
            // Reached only when every slot of the operation is in use.
            throw new InvalidOperationException(id.ToString());
        }

        /// <summary>
        /// Release task instance
        /// </summary>
        /// <param name="task">Task instance</param>
        public void Release(ExecutableTask task)
        {
            lock (lockObject)
            {
                foreach (PoolEntry[] entries in taskEntries.Values)
                {
                    for (int j = 0; j < entries.Length; j++)
                    {
                        // Only a handed-out slot whose task is the same instance matches, so
                        // releasing an already released task falls through to the exception.
                        if (entries[j].IsInUse && ReferenceEquals(entries[j].Task, task))
                        {
                            entries[j].SetInUse(false);
                            return;
                        }
                    }
                }
            }
            throw new InvalidOperationException();
        }
    }    
}
