/*
 * Wraps one object-search result as a row item for a results grid. The constructor keeps the
 * wrapped result, builds its image-and-name pair and copies its match count once. Schema,
 * Database, ObjectType, HasNoOwner and Position read through to the wrapped result on every
 * access, so they reflect its current state. Navigate, Edit, Drop, NavigateToSource and
 * CreateDbObject are forwarded to the result, with editing and source navigation fixed to
 * by-source search mode. GetMatchTable rebuilds a DataTable from the result's XML match data.
 */
namespace Devart.ObjectSearch.Caching {
    using System.Runtime.CompilerServices;
    using System.Data;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using Devart.SytaTor;
    using Devart.SytaTor.UI;
    using SearchResultItems;
    internal class CachedSearchResult: ISearchResultItem {
        /// <summary>
        /// The wrapped result that the live properties and the actions delegate to. The constructor
        /// dereferences it, so a null result fails at construction.
        /// </summary>
        IFindObjectResult result;
        ImagedValue name;
        /// <summary>
        /// A copy of the result's match count taken in the constructor. Later changes to the
        /// wrapped result's count do not show here.
        /// </summary>
        int matchesCount;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedSearchResult(IFindObjectResult findResult) {
            result = findResult;
            // The image index and name are read once here, unlike Schema or Database, which are
            // read on every get.
            name = new ImagedValue(findResult.ImageIndex, findResult.Name);
            MatchesCount = result.MatchesCount;
        }
        [DisplayNaming.LocalizedDisplayName (typeof(CommonServicesSR), "SqlSearchColumnName")]
        public ImagedValue Name {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return name;
            }
        }
        [DisplayNaming.LocalizedDisplayName(typeof(CommonServicesSR), "SqlSearchColumnSchema")]
        public string Schema {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return result.Schema;
            }
        }
        [DisplayNaming.LocalizedDisplayName(typeof(CommonServicesSR), "SqlSearchColumnDatabase")]
        public string Database {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                // The Database column shows the result's Owner value.
                return result.Owner;
            }
        }
        [DisplayNaming.LocalizedDisplayName(typeof(CommonServicesSR), "SqlSearchColumnObjectType")]
        public string ObjectType {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                // Turns the raw object type into a display string through a resource lookup.
                return SytaTorUtils.GetStringResourceByType(result.ObjectType, false);
            }
        }
        [DisplayNaming.LocalizedDisplayName(typeof(CommonServicesSR), "SqlSearchColumnMatchesCount")]
        public int MatchesCount {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return matchesCount;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set {
                matchesCount = value;
            }
        }
        [Browsable(false)]
        public bool HasNoOwner {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                // True when the wrapped result has no owner object.
                return result.OwnerObject == null;
            }
        }
        [Browsable(false)]
        public int Position {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return result.Position;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                // This writes straight into the wrapped result, so any other holder of the same
                // result sees the new position.
                result.Position = value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Navigate() {
            result.Navigate();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Edit() {
            result.Edit(ObjectSearchMode.BySource);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Drop() {
            return result.Drop();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetDdlText() {
            return string.Empty;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSameObject(ISearchResultItem other) {
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NavigateToSource() {
            result.NavigateToSource(ObjectSearchMode.BySource);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IDbObject CreateDbObject() {
            return result.CreateDbObject();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable GetMatchTable() {
            DataTable table = new DataTable();
            // MatchData is read as a serialized DataTable, and the table is named before ReadXml
            // fills it. A null MatchData makes the StringReader constructor throw
            // ArgumentNullException.
            using (StringReader stringReader = new StringReader(result.MatchData)) {
                using (XmlTextReader xmlReader = new XmlTextReader(stringReader)) {
                    // With no resolver, references in the XML to external resources are not
                    // fetched while reading.
                    xmlReader.XmlResolver = null;
                    table.TableName = "CacheTable";
                    ((IXmlSerializable)table).ReadXml(xmlReader);
                    xmlReader.Close();
                    stringReader.Close();
                }
            }
            return table;
        }
    }
}
