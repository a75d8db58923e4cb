/*
 * Represents one selectable column row, built either from an event and one of its columns or from
 * an action listed under a fixed "Global Fields" group. The constructors capture the raw column
 * name, column info and description, plus formatted Event and Column labels. The explicit cast
 * turns a row into a ColumnKey, and ColumnKey's equality operators compare such keys back against
 * rows by raw name. The stored source decides IsAction, GetEventDescription and the Match methods.
 */
using System;
using System.ComponentModel;
using Devart;
using Enums;
using Models;
using Sources;

namespace EventColumns
{
    internal class EventColumnModel
    {
        /// <summary>
        /// Holds either the EventKey or the ActionDefinition given to the constructor, and its
        /// runtime type tells the two kinds of row apart.
        /// </summary>
        private object source;
        private string description;
        private string columnName;
        private ColumnInfo columnInfo;

        public EventColumnModel(EventKey e, ColumnDefinition column, NameFormatter formatter)
        {
            Guard.ArgumentNotNull(e, "e");
            Guard.ArgumentNotNull(column, "column");
            Guard.ArgumentNotNull(formatter, "formatter");

            source = e;
            columnInfo = column.GetColumnInfo();
            columnName = column.Name;
            Event = formatter.Format(e.Name);
            Column = formatter.Format(column.Name);
            description = column.Description;
        }

        public EventColumnModel(ActionDefinition action, NameFormatter formatter)
        {
            Guard.ArgumentNotNull(action, "act");
            Guard.ArgumentNotNull(formatter, "formatter");

            source = action;
            columnInfo = action.GetColumnInfo();
            columnName = action.Name;
            // Action rows have no event, so they all share this group label, and
            // GetEventDescription returns an empty string for them.
            Event = "Global Fields";
            Column = formatter.Format(action.Name);
            description = action.Description;
        }

        public static explicit operator ColumnKey(EventColumnModel model)
        {
            Guard.ArgumentNotNull(model, "model");

            // The key takes the current Column value, so a label edited through the public setter
            // becomes its display name, while the raw columnName carries identity.
            return new ColumnKey(model.columnName, model.Column, model.columnInfo);
        }

        public string Event { get; private set; }

        public string Column { get; set; }

        public bool IsAction()
        {
            return source is ActionDefinition;
        }

        public string GetColumnName()
        {
            return columnName;
        }

        public string GetDescription()
        {
            return description;
        }

        public ColumnInfo GetColumnInfo()
        {
            return columnInfo;
        }

        public string GetEventDescription()
        {
            var eventKey = source as EventKey;
            if (eventKey == null)
            {
                return string.Empty;
            }

            return eventKey.Description;
        }

        public bool HasSameSource(EventColumnModel model)
        {
            if (ReferenceEquals(model, null))
            {
                return false;
            }

            // For an action-sourced model the cast yields null, so two action rows never count as
            // the same source, even when they hold the same action.
            return MatchesEvent(model.source as EventKey);
        }

        public bool MatchesEvent(EventKey eventKey)
        {
            if (ReferenceEquals(eventKey, null))
            {
                return false;
            }

            // Identity is checked first. After that, an event-sourced row falls back to
            // EventKey.Equals and an action-sourced row returns false.
            if (ReferenceEquals(source, eventKey))
            {
                return true;
            }

            var own = source as EventKey;
            if (ReferenceEquals(own, null))
            {
                return false;
            }

            return own.Equals(eventKey);
        }

        public bool MatchesAction(ActionDefinition action)
        {
            if (ReferenceEquals(action, null))
            {
                return false;
            }

            if (ReferenceEquals(source, action))
            {
                return true;
            }

            var own = source as ActionDefinition;
            if (ReferenceEquals(own, null))
            {
                return false;
            }

            return own.Equals(action);
        }
    }
}
