namespace SourceControlUi
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using ComparisonItems;
    using Devart.SytaTor;
    using Devart.SytaTor.Compare;

    /// <summary>
    /// A row of one of the lists of the source control view: an item with its check box, its
    /// object's type, name and owner, and what changed.
    /// </summary>
    internal abstract class ComparisonItemRow : IComparisonItem, INotifyPropertyChanged
    {
        public const string CheckedField = "Checked";
        public const string NameField = "ObjectName";
        public const string OwnerField = "Owner";
        public const string TypeField = "Type";
        public const string ChangeTypeField = "ChangeType";
        private bool isChecked;

        protected ComparisonItemRow(ComparisonItem item)
        {
            Item = item;
        }

        public ComparisonItem Item { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(CheckedField));
            }
        }

        private IDbObject DbObject
        {
            get { return Item.GetDbObject(); }
        }

        public string Type
        {
            get { return DbObject.ObjectType; }
        }

        public string ObjectName
        {
            get { return DbObject.Name; }
        }

        public string Owner
        {
            get { return DbObject.SchemaName ?? string.Empty; }
        }

        /// <summary>Added for an object only on the changed side, removed for one gone from it, modified otherwise.</summary>
        public virtual string ChangeType
        {
            get
            {
                switch (Item.GetComparisonState())
                {
                    case ComparisonState.OnlyInSource:
                        return SourceControlSR.ChangeTypeAddDisplayText;
                    case ComparisonState.OnlyInTarget:
                        return SourceControlSR.ChangeTypeRemoveDisplayText;
                    default:
                        return SourceControlSR.ChangeTypeModifyDisplayText;
                }
            }
        }

        /// <summary>Not known for the scripts of a working folder.</summary>
        public string LastChanged
        {
            get { return string.Empty; }
        }

        /// <summary>The name that tells the row's object from the others: its type, schema and name.</summary>
        internal string Key
        {
            get { return ItemSelection.KeyOf(DbObject); }
        }
    }

    /// <summary>A local change: a row of the list to commit.</summary>
    internal class CommitItem : ComparisonItemRow
    {
        public CommitItem(ComparisonItem item)
            : base(item)
        {
        }
    }

    /// <summary>A remote change: a row of the list to get.</summary>
    internal class GetLatestFieldNames : ComparisonItemRow
    {
        public GetLatestFieldNames(ComparisonItem item)
            : base(item)
        {
        }
    }

    /// <summary>A conflict: a row of the list of objects changed on both sides.</summary>
    internal class CommitFieldNames : ComparisonItemRow
    {
        public CommitFieldNames(ComparisonItem item)
            : base(item)
        {
        }

        public override string ChangeType
        {
            get { return SourceControlSR.ChangeTypeConflictDisplayText; }
        }
    }

    /// <summary>
    /// The objects chosen in a list, kept while the list is built again: checked rows and objects
    /// handed to a command; with recursive update on (a database was handed), every row counts.
    /// </summary>
    internal class ItemSelection : BindingList<string>
    {
        private bool recursive;
        private bool changed;
        /// <summary>True while a selection named by objects waits for the lists to be rebuilt.</summary>
        private bool named;

        public bool IsSelected(IComparisonItem item)
        {
            return recursive || Contains(((ComparisonItemRow)item).Key);
        }

        public void AddCheckedItem(IComparisonItem item)
        {
            string key = ((ComparisonItemRow)item).Key;
            if (!Contains(key))
                Add(key);
            changed = true;
        }

        public void AddItem(IDbObject dbObject)
        {
            string key = KeyOf(dbObject);
            if (!Contains(key))
                Add(key);
            changed = true;
            named = true;
        }

        /// <summary>Starts a new selection; one named by objects is kept for the rebuild of the lists that follows it.</summary>
        public void Reset()
        {
            if (named)
            {
                named = false;
                return;
            }
            Clear();
            recursive = false;
            changed = true;
        }

        public bool GetChanged()
        {
            return changed;
        }

        public void SetChanged(bool value)
        {
            changed = value;
        }

        public void SetRecursiveUpdate(bool value)
        {
            recursive = value;
        }

        public void SetRaiseListChangedEvents(bool value)
        {
            RaiseListChangedEvents = value;
            if (value)
                ResetBindings();
        }

        internal static string KeyOf(IDbObject dbObject)
        {
            return (dbObject.ObjectType + ":" + dbObject.SchemaName + "." + dbObject.Name).ToLowerInvariant();
        }
    }

    /// <summary>A list whose change events can be held back while it is filled, then raised as one reset.</summary>
    internal class SuspendableBindingList<T> : BindingList<T>
    {
        public void SuspendEvents()
        {
            RaiseListChangedEvents = false;
        }

        public void ResumeEvents()
        {
            RaiseListChangedEvents = true;
            ResetBindings();
        }
    }
}
