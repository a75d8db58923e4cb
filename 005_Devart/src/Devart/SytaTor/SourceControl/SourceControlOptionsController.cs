/*
 * Supplies captions, enabled and visible state, values and editors for a group of source control
 * folder-path options. Reads and writes pass straight through to the IOptionGroup. LinkFolderPath
 * and SourceFolderPath get captions from SourceControlSR, are reported as disabled, and share one
 * combo-box editor whose button starts a process on the typed path. DatabaseFolderPath is hidden,
 * and other names get null text and no editor.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Devart.Shell;
using Devart.Shell.Utils;
using Devart.Shell.Controls;
using DevExpress.XtraEditors.Repository;
using System.Diagnostics;
using Devart.SytaTor.VersionControl;
using Devart.SytaTor.VersionControl.UI;
using DevExpress.XtraEditors.Controls;

namespace Devart.SytaTor.SourceControl
{
    public class SourceControlOptionsController : IOptionGroupController, IOptionGroupEditorController
    {
        /// <summary>
        /// Built once in the constructor, so GetEditor hands out the same instance for both
        /// folder-path options on every call.
        /// </summary>
        private readonly RepositoryItemComboBox _buttonBrowseFolderRepositoryItem;

        public SourceControlOptionsController()
        {
            _buttonBrowseFolderRepositoryItem = new RepositoryItemComboBox();
            // Drops the default drop-down button, leaving the button added on the next line as the
            // only one.
            _buttonBrowseFolderRepositoryItem.Buttons.Clear();
            _buttonBrowseFolderRepositoryItem.Buttons.Add(new EditorButton(ButtonPredefines.Close));
            _buttonBrowseFolderRepositoryItem.TextEditStyle = TextEditStyles.Standard;
            _buttonBrowseFolderRepositoryItem.ButtonClick += (s, e) =>
                                                             	{
                                                             		var comboBoxEdit = (ComboBoxEdit) s;
                                                             		try
                                                             		{
                                                             			// Passes the editor's current text to Process.Start,
                                                             			// so an empty or unusable path fails here.
                                                             			Process.Start(comboBoxEdit.Text);
                                                             		}
                                                             		catch (Exception ex)
                                                             		{
                                                             			// Any launch failure is rethrown as
                                                             			// MessageException, keeping the original message and
                                                             			// the exception as its inner exception.
                                                             			throw new MessageException(ex.Message, ex);
                                                             		}
                                                             	};
            // Cancelling every popup request keeps the item list from opening, so the combo
            // behaves as a text box with a button.
            _buttonBrowseFolderRepositoryItem.QueryPopUp += (s, e) => e.Cancel = true;
        }

        #region IOptionGroupController Members

        public string GetName(object context, IOptionGroup group, string name)
        {
            // Null is returned for every option name.
            return null;
        }

        public virtual string GetDisplayText(object context, IOptionGroup group, string name)
        {
            switch (name)
            {
                case "LinkFolderPath": return SourceControlSR.Option_LinkFolderPathCaption;
                case "SourceFolderPath": return SourceControlSR.Option_SourceFolderPathCaption;
                default:
                    break;
            }
            // Options other than the two folder paths get no caption from this controller.
            return null;
        }

        public virtual string GetDescription(object context, IOptionGroup group, string name)
        {
            return null;
        }

        public virtual bool IsEnabled(object context, IOptionGroup group, string name)
        {
            // The two folder paths are read-only here, even though GetEditor still gives them the
            // button editor.
            return name != "LinkFolderPath" && name != "SourceFolderPath";
        }

        public virtual bool IsVisible(object context, IOptionGroup group, string name)
        {
            // Only DatabaseFolderPath is hidden, and every other name stays visible.
            return name != "DatabaseFolderPath";
        }

        public bool HasSpecialEditor(object context, IOptionGroup group, string name)
        {
            return false;
        }

        public object GetDefaultValue(object context, IOptionGroup group, string name)
        {
            return group.GetDefaultValue(name);
        }

        public object GetValue(object context, IOptionGroup group, string name)
        {
            return group.GetValue(name);
        }

        /// <summary>
        /// Stores the value as given and always reports success, and optionsToRefresh is left
        /// untouched, so no other option is refreshed.
        /// </summary>
        public bool SetValue(object context, IOptionGroup group, string name, object value, IList<string> optionsToRefresh)
        {
            group.SetValue(name, value);
            return true;
        }

        public bool Edit(object context, IOptionGroup group, string name, IList<string> optionsToRefresh)
        {
            // No editing is done here, and true is returned for any option.
            return true;
        }

        public bool OnValueChanging(object context, IOptionGroup group, string name, object newValue, IList<string> optionsToRefresh)
        {
            // Every pending change is accepted without checking the new value.
            return true;
        }
        #endregion

        #region IOptionGroupEditorController Members

        public DevExpress.XtraEditors.Repository.RepositoryItem GetEditor(object context, IOptionGroup group, string name)
        {
            switch (name)
            {
                case "LinkFolderPath":
                case "SourceFolderPath":
                    return _buttonBrowseFolderRepositoryItem;
                default:
                    break;
            }
            // Returning null leaves the editor choice for other options to the caller.
            return null;
        }

        #endregion
    }
}
