/*
 * Wraps an action definition as a checkable menu entry. Name starts as the formatted action name
 * and can be edited. The raw name, display name and module id, and the definition itself (through
 * the explicit cast), come from the wrapped definition.
 */
using Devart;

namespace ActionMenus
{
    internal class ActionMenuItem
    {
        private ActionDefinition traceEventAction;

        public static explicit operator ActionDefinition(ActionMenuItem item)
        {
            return item.traceEventAction;
        }

        public ActionMenuItem(ActionDefinition action, NameFormatter formatter)
        {
            Guard.ArgumentNotNull(action, "action");

            traceEventAction = action;
            // Name is the formatted text that ToString shows, while GetActionName still returns
            // the unformatted name.
            Name = formatter.Format(traceEventAction.Name);
            Description = traceEventAction.Description;
        }

        public bool Checked { get; set; }

        public string Name { get; set; }

        public string Description { get; private set; }
        
        public override string ToString()
        {
            return Name;
        }

        public string GetActionName()
        {
            return traceEventAction.Name;
        }

        public string GetDisplayName()
        {
            return traceEventAction.GetDisplayName();
        }

        public string GetModuleId()
        {
            return traceEventAction.ModuleId;
        }
    }
}
