using System;

namespace SearchHistoryModel
{
    /// <summary>
    /// A search text of the history: how often it was searched for and when last. The most used
    /// come first, then the latest.
    /// </summary>
    public class SuggestInfo : IComparable<SuggestInfo>
    {
        public string Value { get; set; }
        public uint Count { get; set; }
        public DateTime TimeStamp { get; set; }

        public int CompareTo(SuggestInfo other)
        {
            int result = other.Count.CompareTo(Count);
            return result != 0 ? result : other.TimeStamp.CompareTo(TimeStamp);
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
