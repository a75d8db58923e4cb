/*
 * Serializable XML form of a trace session. It holds events, each with an optional ordered list
 * that mixes filter predicates and logical operators, plus an optional list of actions. Create
 * turns a TraceSession into this form. ConvertToXSession rebuilds a TraceSession from it. Events,
 * predicates or actions that cannot be built are collected as ProfilerTemplateException entries
 * instead of being thrown, and the out list stays null when nothing failed.
 */
using System;
using System.Linq;
using Devart.SytaTor.SqlServer.Trace.Filter;
using System.Collections.Generic;
using System.Xml.Serialization;
using Enums;
using Sources;
using TraceFilterModels;
using TraceFilterSources;
using Tracing.Operators;

namespace Devart.SytaTor.SqlServer.Trace.Template
{
  [Serializable]
  public class XmlSession
  {
    List<XmlEvent> events;
    List<XmlAction> actions;

    /// <summary>
    /// ConvertToXSession enumerates this list without a null check.
    /// </summary>
    [XmlArray("events", IsNullable = false)]
    [XmlArrayItem("event")]
    public List<XmlEvent> Events
    {
      get { return events; }
      set { events = value; }
    }

    /// <summary>
    /// Create leaves this null when the session has no actions, and ConvertToXSession reads null as
    /// an empty list.
    /// </summary>
    [XmlArray("actions", IsNullable = true)]
    [XmlArrayItem("action")]
    public List<XmlAction> Actions
    {
      get { return actions; }
      set { actions = value; }
    }

    internal static XmlSession Create(TraceSession session)
    {
      Guard.ArgumentNotNull(session, "session");
        
      var template = new XmlSession();
      template.Events = new List<XmlEvent>();
            
      foreach (var eventInfo in session.Events)
      {
        var item = new XmlEvent
          {
            Package = new XmlPackage
            {
              Id = eventInfo.GetPackage().GetId(),
              ModuleId = eventInfo.GetPackage().ModuleId,
              Name = eventInfo.GetPackage().Name
            },
            Name = eventInfo.Name
          };

        // Predicates stay null when the event has none. Otherwise entries keep their order, so a
        // sequence such as predicate, AND, predicate round-trips.
        if (eventInfo.GetPredicates() != null)
        {
          item.Predicates = new List<XmlBase>();
          foreach (IPredicateDeclaration predicate in eventInfo.GetPredicates())
          {
            // Any entry that is not a LogicalOperator is read as a FilterPredicate. Its source is
            // either an event column (ColumnDefinition) or a SourcePredicate.
            var opErator = predicate as LogicalOperator;

            if (opErator == null)
            {
              var xmlPredicate = new XmlPredicate();
              var ss = predicate as FilterPredicate;
              var eventColumn = ss.Source as ColumnDefinition;
              if (eventColumn == null)
              {
                var rs = (SourcePredicate)ss.Source;
                xmlPredicate.Source = new XmlPredicateSource
                {
                  ModuleId = rs.ModuleId,
                  PackageName = rs.PackageName,
                  Name = rs.Name,
                  Type = new XmlType { PackageName = rs.Target.GetPackageName(), Name = rs.Target.Name }
                };
              }
              else
              {
                xmlPredicate.Source = new XmlEventColumn
                  {
                    PackageId = eventColumn.GetPackageId(),
                    EventName = eventColumn.GetEventName(),
                    Name = eventColumn.Name,
                    UsageMethod = eventColumn.GetUsageMethod(),
                    Type = new XmlType{ PackageName = eventColumn.GetColumnInfo().GetPackageName(), Name = eventColumn.GetColumnInfo().Name}
                  };
              }
              var comp = ss.Comparator;
              // A comparator with no target type is written by name only; otherwise its module,
              // package and type are written too.
              if (comp.Target == null)
              {
                  xmlPredicate.Comparator = new XmlPredicateComparator
                  {
                      Name = comp.Name
                  };
              }
              else
              {
                  xmlPredicate.Comparator = new XmlPredicateComparator
                  {
                      ModuleId = comp.ModuleId,
                      PackageName = comp.PackageName,
                      Name = comp.Name,
                      Type = new XmlType { PackageName = comp.Target.GetPackageName(), Name = comp.Target.Name }
                  };
              }
              xmlPredicate.Pattern = ss.Value.Value;
              item.Predicates.Add(xmlPredicate);
            }
            else
            {                        
              // Operators are stored by their ToString name and read back through
              // PredicateOperator.ParseOperatorName.
              item.Predicates.Add(new XmlPredicateOperator
              {
                Name = opErator.ToString()
              });
            }
          }                    
        }
        template.Events.Add(item);
      }

      // Actions is only created when at least one action exists.
      if (session.Actions.Count() > 0)
      {
        template.Actions = new List<XmlAction>();
        foreach (var action in session.Actions)
        {
          template.Actions.Add(new XmlAction { ModuleId = action.ModuleId, PackageName = action.GetPackageName(), Name = action.Name });
        }  
      }

      return template;
    }

    internal TraceSession ConvertToXSession(out List<ProfilerTemplateException> exceptions)
    {
      // Stays null until the first failure, so callers can test it for null.
      exceptions = null;
      var eventInfos = new List<EventKey>();
      var actionInfos = new List<ActionDefinition>();

      foreach (XmlEvent xmlEvent in Events)
      {
        EventKey eventInfo = null;
        try
        {
          // An event whose key cannot be built is recorded and skipped along with all of its
          // predicates.
          eventInfo = new EventKey(xmlEvent);
        }
        catch (ArgumentException ex)
        {
          if (exceptions == null)
            exceptions = new List<ProfilerTemplateException>();

          exceptions.Add(new ProfilerTemplateException(string.Format(SqlTraceSR.CannotCreateEvent, xmlEvent), ex, xmlEvent, null));
                  continue;
        }  

        // Each event gets a fresh DefaultEventFilter before any predicates are added to it.
        eventInfo.SetFilter(new DefaultEventFilter());

        if (xmlEvent.Predicates != null)
        {
          foreach (XmlBase predicate in xmlEvent.Predicates)
          {
            try
            {
              var op = predicate as XmlPredicateOperator;
              if (op == null)
              {
                var xmlPredicate = (XmlPredicate) predicate;
                FilterPredicate condition = null;
                // The source type chooses the path: XmlPredicateSource builds a SourcePredicate,
                // and XmlEventColumn builds a ColumnDefinition. A source of neither type records
                // an error and skips only that entry.
                var xmlSource = xmlPredicate.Source as XmlPredicateSource;
                if (xmlSource == null)
                {
                  var xmlEventCol = xmlPredicate.Source as XmlEventColumn;
                  if (xmlEventCol == null)
                  {
                    if (exceptions == null)
                      exceptions = new List<ProfilerTemplateException>();

                    exceptions.Add(new ProfilerTemplateException(string.Format(SqlTraceSR.PredicateIsUndefined, predicate, xmlEvent), null, xmlEvent, predicate));
                                    continue;
                  }

                  condition =  new FilterPredicate(new ColumnDefinition(xmlEventCol),
                    new ComparisonPredicate(xmlPredicate.Comparator),
                    new PredicatePattern(xmlPredicate.Pattern, new ColumnInfo(xmlEventCol.Type)));
                }
                else
                {
                  condition = new FilterPredicate(new SourcePredicate(xmlSource),
                    new ComparisonPredicate(xmlPredicate.Comparator),
                    new PredicatePattern(xmlPredicate.Pattern, new ColumnInfo(xmlSource.Type)));
                }


                eventInfo.GetPredicates().AddPredicate(condition);
              }
              else
              {
                (eventInfo.GetPredicates()).AddOperator(PredicateOperator.ParseOperatorName(op.Name));
              }
            }                     
            catch (SystemException ex)
            {
              // Any SystemException while building a predicate clears the predicates this event
              // has so far. Later entries are still processed, and the event is still added.
              if (exceptions == null)
                exceptions = new List<ProfilerTemplateException>();

              exceptions.Add(new ProfilerTemplateException(string.Format(SqlTraceSR.CannotCreatePredicate, predicate, xmlEvent), ex, xmlEvent, predicate));
              (eventInfo.GetPredicates()).ClearPredicates();
            }            
          }
        }
        eventInfos.Add(eventInfo);
          }

      // A failing action is recorded and left out; the other actions are kept.
      foreach (XmlAction action in Actions ?? new List<XmlAction>())
    {
        try
    {
      actionInfos.Add(new ActionDefinition(action));
    }
        catch (ArgumentException ex)
    {
          if (exceptions == null)
            exceptions = new List<ProfilerTemplateException>();

          exceptions.Add(new ProfilerTemplateException(string.Format(SqlTraceSR.CannotCreateAction, action), ex, action));
      }
      }
      // Only the events and actions that converted are included.
      return new TraceSession(eventInfos, actionInfos);
    }
    }
}
