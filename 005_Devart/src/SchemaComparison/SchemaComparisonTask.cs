/*
 * Holds the source and target object lists for a schema comparison and, when the task runs,
 * compares them and keeps the result. Callers fill the lists through the setters before execution,
 * and ExecuteCore reads them back through the getters. ExecuteCore resolves a new comparison
 * instance, configures it from the context options and stores what Compare returns in
 * ComparisonResult. PrepareArgs checks each object's type against an allowed list, then groups
 * both lists by type into two dictionaries whose keys are kept in step.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.Shell;
using SourceControl.LinkModels;
using TaskCore;
using VersionControl.Session;

namespace SchemaComparison
{
    internal partial class SchemaComparisonTask : ExecutableTask
    {

        /// <summary>
        /// Assigned in the constructor and again on every execution, so Dispose acts on whichever
        /// instance was assigned last.
        /// </summary>
        private Devart.SytaTor.Compare.ISchemaComparison schemaComparison;
        private IList<IDbObject> source;
        private IList<IDbObject> target;

        public SchemaComparisonTask(
            LinkModel scriptBuilder, VersionControlSession view)
            :

                base(scriptBuilder, view)
        {
            // Two-step lookup: the session container yields the comparison service, and that
            // service's own container yields the schema comparison.
            schemaComparison = view.Container
                                   .Resolve<Devart.SytaTor.Compare.IComparisonService>()
                                   .Container
                                   .Resolve
                                   <Devart.SytaTor.Compare.ISchemaComparison>();
            schemaComparison.Options = scriptBuilder.Options.SchemaComparisonOptions;
        }

        protected override void Dispose(bool disposing)
        {
            schemaComparison.Dispose();
        }

        protected override void ExecuteCore(
            System.Threading.CancellationToken cancellationToken)
        {
            // The instance resolved in the constructor is replaced here without being disposed,
            // and the options come from Context rather than the constructor's link model.
            schemaComparison = Model.Container
                                      .Resolve<Devart.SytaTor.Compare.IComparisonService>()
                                      .Container
                                      .Resolve
                                      <Devart.SytaTor.Compare.ISchemaComparison>();
            schemaComparison.Options = Context.Options
                                                .SchemaComparisonOptions;
            // Set on every run because ExecuteCore always works on a newly resolved instance.
            schemaComparison.SuppressStatusUi = true;
            schemaComparison.Options.SetValue("IgnoreObjectTypeFilter", true);

            // Whatever was last passed to the setters is compared, including null, and the result
            // replaces any earlier one.
            ComparisonResult = Compare(
                GetSourceObjects(), GetTargetObjects(), cancellationToken);
        }

        public IList<IDbObject> GetSourceObjects()
        {
            return source;
        }

        public void SetSourceObjects(IList<IDbObject> value)
        {
            source = value;
        }

        public IList<IDbObject> GetTargetObjects()
        {
            return target;
        }

        public void SetTargetObjects(IList<IDbObject> value)
        {
            target = value;
        }

        /// <summary>
        /// Null until ExecuteCore has run; only this class can assign it.
        /// </summary>
        public Devart.SytaTor.Compare.IComparisonResult ComparisonResult { get; private set; }

        /// <summary>
        /// Every object in both lists is validated before either map is touched, so an unsupported
        /// type throws NotSupportedException with both dictionaries still unchanged.
        /// </summary>
        private static void PrepareArgs(IList<IDbObject> source, IList<IDbObject> target, IDictionary<string, IList<IDbObject>> sourceObjectsMap, IDictionary<string, IList<IDbObject>> targetObjectsMap, string[] typeLimits)
        {
            var limits = new List<string>(typeLimits);
            var marchableData = new[] {source, target};

            foreach (var @var in marchableData)
            {
                // A null list is skipped both here and in the grouping below, so it behaves like
                // an empty one.
                if (@var == null)
                {
                    continue;
                }
                foreach (var item in @var)
                {
                    // The lookup uses List.Contains with default string equality, so it is
                    // case-sensitive.
                    if (!limits.Contains(item.ObjectType))
                    {
                        throw new NotSupportedException();
                    }
                }
            }

            // Each type seen in either list gets a key in both maps; for example, source [t1 of
            // type "Table"] with an empty target gives source {"Table": [t1]} and target {"Table":
            // []}. Keys that already exist are reused, so items are appended to lists the caller
            // supplied.
            if (source != null)
            {
                foreach (var item in source)
                {
                    if (!sourceObjectsMap.ContainsKey(item.ObjectType))
                    {
                        sourceObjectsMap.Add(item.ObjectType, new List<IDbObject>());
                    }
                    if (!targetObjectsMap.ContainsKey(item.ObjectType))
                    {
                        targetObjectsMap.Add(item.ObjectType, new List<IDbObject>());
                    }
                    sourceObjectsMap[item.ObjectType].Add(item);
                }
            }
            if (target != null)
            {
                foreach (var item in target)
                {
                    if (!sourceObjectsMap.ContainsKey(item.ObjectType))
                    {
                        sourceObjectsMap.Add(item.ObjectType, new List<IDbObject>());
                    }
                    if (!targetObjectsMap.ContainsKey(item.ObjectType))
                    {
                        targetObjectsMap.Add(item.ObjectType, new List<IDbObject>());
                    }
                    targetObjectsMap[item.ObjectType].Add(item);
                }
            }
        }
    }
}
