/*
 * Defines an exception for profiler template errors that can carry the XML item being processed
 * when an inner failure occurred. One constructor records an event together with its predicate,
 * and another records an action, so a handler checks which of Event, Predicate and Action are
 * non-null to find the failing item. The setters are private, so these values are fixed once the
 * exception is built. The serialization constructor passes only to the base Exception and assigns
 * none of the three fields.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace Devart.SytaTor.SqlServer.Trace.Template {
  [Serializable]
  public class ProfilerTemplateException : Exception {
    private XmlEvent fieldEvent;
    private XmlBase fieldPredicate;
    private XmlAction fieldAction;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ProfilerTemplateException() {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ProfilerTemplateException(string message)
      : base(message) {
    }

    /// <summary>
    /// Used for failures tied to an event and its predicate; Action stays null on this path, so
    /// handlers must not assume all three properties are set.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public ProfilerTemplateException(string message, Exception inner, XmlEvent e, XmlBase predicate)
      : base(message, inner) {
      this.Event = e;
      this.Predicate = predicate;
    }

    /// <summary>
    /// Used for failures tied to an action; Event and Predicate stay null here.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public ProfilerTemplateException(string message, Exception inner, XmlAction a)
      : base(message, inner) {
      this.Action = a;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected ProfilerTemplateException(SerializationInfo info, StreamingContext context)
      : base(info, context) {
    }

    public XmlEvent Event {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldEvent; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { this.fieldEvent = value; }
    }

    public XmlBase Predicate {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldPredicate; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { this.fieldPredicate = value; }
    }

    public XmlAction Action {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldAction; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { this.fieldAction = value; }
    }

  }
}
