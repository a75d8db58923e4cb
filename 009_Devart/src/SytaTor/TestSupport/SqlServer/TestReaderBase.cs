/*
 * Base for test readers that supply a per-database query and consume its results in Read, with the
 * name fixed by the derived constructor. Location comes from the context's parent, and the name
 * converter is resolved from the SQL provider's service container on first use, then cached.
 */
using System.Collections.Generic;
using System.Data;
using Devart.SytaTor.Repository.Describe;
using Devart.Shell;

namespace Devart.SytaTor.TestSupport.SqlServer
{
    abstract class TestReaderBase : IServerReader
    {
        private ISchemaObjectNameConverter nameConverter;

        public abstract void Read(IDataReader reader);

        public abstract string GetQuery(string databaseName);

        public IServerReaderContext Context { get; set; }

        /// <summary>
        /// A fresh empty list is built on each get, so callers' additions are never kept.
        /// </summary>
        public IList<string> DependsOn { get { return new List<string>(); } }

        public string Name { get; protected set; }

        public ILocation Location
        {
            // Context must be assigned before this is read.
            get { return Context.Parent.Location; }
        }

        public ISchemaObjectNameConverter NameConverter
        {
            get
            {
                if (nameConverter == null)
                {
                    nameConverter = ServiceManager.GetContainer(Constants.SqlProviderId).Resolve<ISchemaObjectNameConverter>();
                }
                return nameConverter;
            }
        }

        public TestReaderBase(string name)
        {
            Name = name;
        }

        public virtual void AfterFetch()
        {}

        public virtual void BeforeFetch()
        {}
    }
}
