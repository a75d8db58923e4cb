/*
 * Provides a DisplayNameAttribute whose text is looked up at run time rather than fixed when the
 * attribute is built. It stores a type and a property name, and it reads that property by
 * reflection every time DisplayName is queried. Subclasses reach both stored values through the
 * protected getters.
 */
#region

using System;
using System.ComponentModel;
using System.Reflection;
using Devart.SytaTor;

#endregion

namespace DisplayNaming
{
    internal class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        private string resourceName;
        private Type resourceType;

        public LocalizedDisplayNameAttribute(Type mapping, string name)
        {
            this.resourceType = mapping;
            this.resourceName = name;
        }

        public override string DisplayName
        {
            get
            {
                // Reads the property with a null target, so it must be static. If the name is
                // missing, GetProperty returns null and this line throws. A non-string value
                // throws InvalidCastException.
                return (string)this.GetResourceType().GetProperty(this.GetResourceName()).GetValue((object)null);
            }
        }

        protected string GetResourceName()
        {
            return this.resourceName;
        }

        protected Type GetResourceType()
        {
            return this.resourceType;
        }
    }
}
