/*
 * Switches the theme of a resource dictionary by loading a new dictionary from a relative URI and
 * making it the only merged dictionary, then lets the base command run.
 */
using System;
using System.Windows;
using Devart.Shell.Common;

namespace StartPage.Resources
{
    internal class ResourceDictionaryCommand : CommandBase
    {
        private string name;
        private ResourceDictionary resources;

        public ResourceDictionaryCommand(ResourceDictionary resources, string name)
        {
            this.resources = resources;
            this.name = name;
        }

        private ResourceDictionary Resources
        {
            get { return this.resources; }
            set { this.resources = value; }
        }

        public override void Execute(object parameter)
        {
            var newTheme = new ResourceDictionary(); 
            newTheme.Source = new Uri(this.name, UriKind.Relative);

            // Clearing first keeps the previous theme's dictionaries from staying merged alongside
            // the new one.
            this.Resources.MergedDictionaries.Clear();
            this.Resources.MergedDictionaries.Add(newTheme);

            base.Execute(parameter);
        }
    }
}
