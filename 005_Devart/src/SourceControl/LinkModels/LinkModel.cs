/*
 * Holds the state for one database-to-version-control link: the link description, the options,
 * three lists of comparison items and two maps from database objects to dependency lists. The
 * constructor creates the three item lists empty, and they have only private setters, so callers
 * fill or read them through the references the getters return. The link info, the options and both
 * dependency maps stay null until a caller sets them.
 */
namespace SourceControl.LinkModels
{
    using System.Collections.Generic;
    using Devart.SytaTor;
    using Devart.SytaTor.SourceControl;

    using DatabaseLinks;
    using ComparisonItems;

    internal class LinkModel
    {
        private DatabaseToVersionControlLink linkInfo;
        private ISourceControlOptions options;
        private IList<ComparisonItem> sourceItems;
        private IList<ComparisonItem> targetItems;
        private IList<ComparisonItem> resultItems;
        private IDictionary<IDbObject, IList<DependencyInfo>> outgoingDependencies;
        private IDictionary<IDbObject, IList<DependencyInfo>> incomingDependencies;

        public LinkModel()
        {
            // Creating the lists here means GetSourceItems, GetTargetItems and GetResultItems
            // never return null, unlike GetLinkInfo and the two dependency getters.
            this.SetSourceItems(new List<ComparisonItem>());
            this.SetTargetItems(new List<ComparisonItem>());
            this.SetResultItems(new List<ComparisonItem>());
        }

        /// <summary>
        /// Returns null until SetLinkInfo has been called, because the constructor leaves this
        /// field unset.
        /// </summary>
        public DatabaseToVersionControlLink GetLinkInfo()
        {
            return this.linkInfo;
        }

        public void SetLinkInfo(DatabaseToVersionControlLink value)
        {
            this.linkInfo = value;
        }

        public ISourceControlOptions Options
        {
            get { return this.options; }
            set { this.options = value; }
        }

        public IList<ComparisonItem> GetSourceItems()
        {
            return this.sourceItems;
        }

        /// <summary>
        /// Private, so the list instance is fixed once the constructor has run; its contents change
        /// through the reference that GetSourceItems hands out.
        /// </summary>
        private void SetSourceItems(IList<ComparisonItem> value)
        {
            this.sourceItems = value;
        }

        public IList<ComparisonItem> GetTargetItems()
        {
            return this.targetItems;
        }

        private void SetTargetItems(IList<ComparisonItem> value)
        {
            this.targetItems = value;
        }

        public IList<ComparisonItem> GetResultItems()
        {
            return this.resultItems;
        }

        private void SetResultItems(IList<ComparisonItem> value)
        {
            this.resultItems = value;
        }

        public IDictionary<IDbObject, IList<DependencyInfo>> GetOutgoingDependencies()
        {
            return this.outgoingDependencies;
        }

        /// <summary>
        /// The model keeps the caller's dictionary reference, so later changes the caller makes to
        /// that dictionary show through GetOutgoingDependencies.
        /// </summary>
        public void SetOutgoingDependencies(IDictionary<IDbObject, IList<DependencyInfo>> value)
        {
            this.outgoingDependencies = value;
        }

        public IDictionary<IDbObject, IList<DependencyInfo>> GetIncomingDependencies()
        {
            return this.incomingDependencies;
        }

        public void SetIncomingDependencies(IDictionary<IDbObject, IList<DependencyInfo>> value)
        {
            this.incomingDependencies = value;
        }
    }
}
