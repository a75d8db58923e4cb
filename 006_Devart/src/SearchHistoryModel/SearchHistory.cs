/*
 * Keeps the object search history as a list of SuggestInfo entries. The list is loaded from an XML
 * file in the shell configuration folder when the object is built, and it is written back by
 * SaveHistory. New entries and used entries are re-sorted with SuggestInfo's default comparison,
 * so list order follows that comparison.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Devart.Shell;

#endregion

namespace SearchHistoryModel
{
    internal class SearchHistory
    {
        private XmlSerializer serializer;
        private string historyFilePath;
        private List<SuggestInfo> suggestions;
        public static readonly string ValueMemberName = "Value";

        public SearchHistory()
        {
            this.serializer = new XmlSerializer(typeof(List<SuggestInfo>));
            this.historyFilePath = Path.Combine(ServiceManager.Shell.ConfigFolder, "ObjectSearchHistory.xml");
            // When the history file does not exist, history starts empty.
            try
            {
                using (FileStream fileStream = new FileStream(this.historyFilePath, FileMode.Open))
                    this.suggestions = this.serializer.Deserialize((Stream)fileStream) as List<SuggestInfo>;
            }
            catch (FileNotFoundException)
            {
                this.suggestions = new List<SuggestInfo>();
            }
            catch (InvalidOperationException)
            {
                // XmlSerializer reports unreadable content as InvalidOperationException. In that
                // case the bad file is deleted and history starts empty.
                File.Delete(this.historyFilePath);
                this.suggestions = new List<SuggestInfo>();
            }
        }

        public object GetSuggestions()
        {
            return (object)this.suggestions;
        }

        public void SaveHistory()
        {
            // Caps the list at 100 entries. For example, with 130 entries it removes 30 starting
            // at index 100, which drops the last entries in sort order.
            if (this.suggestions.Count > 100)
                this.suggestions.RemoveRange(100, this.suggestions.Count - 100);
            // FileMode.Create overwrites any existing file with the trimmed list.
            using (FileStream fileStream = new FileStream(this.historyFilePath, FileMode.Create))
                this.serializer.Serialize((Stream)fileStream, (object)this.suggestions);
        }

        public void AddSuggestion(string s)
        {
            SuggestInfo suggestInfo = new SuggestInfo()
            {
                Value = s,
                Count = 0U,
                TimeStamp = DateTime.Now
            };
            this.suggestions.Add(suggestInfo);
            this.suggestions.Sort();
        }

        public void RecordUsage(object o)
        {
            SuggestInfo suggestInfo = o as SuggestInfo;
            // Expects an item taken from GetSuggestions. Any other object makes both casts null,
            // so this line throws NullReferenceException.
            ++(o as SuggestInfo).Count;
            suggestInfo.TimeStamp = DateTime.Now;
            this.suggestions.Sort();
        }
    }
}
