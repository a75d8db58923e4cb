/*
 * Extends the reflected localized display name with one static provider. When the provider is set,
 * it supplies display text for every instance of this attribute, keyed by the stored resource
 * name.
 */
#region

using System;
using Devart.SytaTor;
using DisplayNaming;

#endregion

namespace SearchResultDisplay
{
    internal class ProviderDisplayNameAttribute : LocalizedDisplayNameAttribute
    {
        internal ProviderDisplayNameAttribute(Type mapping, string name)
            : base(mapping, name)
        {
        }

        public static void SetDisplayNameProvider(ISearchResultItemProvider p)
        {
            // Static state shared by every instance. The latest call wins, and passing null
            // restores the reflection lookup.
            ProviderDisplayNameAttribute.displayNameProvider = p;
        }

        public override string DisplayName
        {
            get
            {
                // Without a provider, the text comes from the base reflection lookup on the
                // resource type.
                if (displayNameProvider != null)
                    return displayNameProvider.GetPropertyDisplayName(this.GetResourceName());
                return base.DisplayName;
            }
        }

        private static ISearchResultItemProvider displayNameProvider;
    }
}
