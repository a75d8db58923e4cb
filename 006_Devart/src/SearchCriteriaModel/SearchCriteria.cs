/*
 * Holds the settings for one object search. These are the search text, the search mode, the object
 * types, the object names, per-key filter value sets, flags for where to search, and a processing
 * flag. It has no logic of its own. The three collections are created once by the constructor.
 * Callers read them through their getters and change them in place, because their setters are
 * private.
 */
#region

using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.SqlSearch;

#endregion

namespace SearchCriteriaModel
{
    internal class SearchCriteria
    {
        private string searchString;
        private ObjectSearchMode objectSearchMode;
        /// <summary>
        /// Kept as a List, so object types keep their insertion order and may contain duplicates,
        /// unlike objectNames.
        /// </summary>
        private List<string> objectTypes;
        private ICollection<string> objectNames;
        private IDictionary<string, ICollection<string>> filters;
        private bool searchInNames;
        private bool searchInDefinitions;
        private bool includeSystemObjects;
        private bool searchProcessing;

        /// <summary>
        /// Defaults to searching by name, with no text, empty collections and both search-in flags
        /// off. System objects are included by default.
        /// </summary>
        public SearchCriteria()
        {
            this.SearchString = (string)null;
            this.ObjectSearchMode = ObjectSearchMode.ByName;
            this.SetObjectTypes(new List<string>());
            this.SetFilters(new Dictionary<string, ICollection<string>>());
            // A HashSet backs this, so adding a name that is already present leaves the collection
            // unchanged.
            this.SetObjectNames(new HashSet<string>());
            this.SearchProcessing = false;
            this.SetSearchInNames(false);
            this.SetSearchInDefinitions(false);
            this.SetIncludeSystemObjects(true);
        }

        public string SearchString
        {
            get
            {
                return this.searchString;
            }
            set
            {
                this.searchString = value;
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy. Changes made by the caller become part of
        /// these criteria.
        /// </summary>
        public List<string> GetObjectTypes()
        {
            return this.objectTypes;
        }

        private void SetObjectTypes(List<string> value)
        {
            this.objectTypes = value;
        }

        public ObjectSearchMode ObjectSearchMode
        {
            get
            {
                return this.objectSearchMode;
            }
            set
            {
                this.objectSearchMode = value;
            }
        }

        public ICollection<string> GetObjectNames()
        {
            return this.objectNames;
        }

        private void SetObjectNames(ICollection<string> value)
        {
            this.objectNames = value;
        }

        public IDictionary<string, ICollection<string>> GetFilters()
        {
            return this.filters;
        }

        private void SetFilters(IDictionary<string, ICollection<string>> value)
        {
            this.filters = value;
        }

        public bool GetSearchInNames()
        {
            return this.searchInNames;
        }

        public void SetSearchInNames(bool value)
        {
            this.searchInNames = value;
        }

        public bool GetSearchInDefinitions()
        {
            return this.searchInDefinitions;
        }

        public void SetSearchInDefinitions(bool value)
        {
            this.searchInDefinitions = value;
        }

        public bool GetIncludeSystemObjects()
        {
            return this.includeSystemObjects;
        }

        public void SetIncludeSystemObjects(bool value)
        {
            this.includeSystemObjects = value;
        }

        /// <summary>
        /// A plain flag with no side effects. Whatever sets it must also clear it, because nothing
        /// here resets it.
        /// </summary>
        public bool SearchProcessing
        {
            get
            {
                return this.searchProcessing;
            }
            set
            {
                this.searchProcessing = value;
            }
        }
    }
}
