using Devart.SytaTor.VersionControl;

namespace Devart.SytaTor.SourceControl
{
    using Devart.Shell;
    using Devart.Shell.Controls;
    using Devart.Shell.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Controller of the source control options.
    /// </summary>
    public class GlobalSourceControlOptionsController : IOptionGroupController, IOptionGroupEditorController
    {
        /// <summary>
        /// One editor instance is shared by both folder options, so its handlers must not keep
        /// per-option state.
        /// </summary>
        private readonly RepositoryItemComboBox repositoryItemFolderEditSourceFolder;

        /// <summary>
        /// Creates the combo box editor that shows the "Select Folder" dialog and sets the selected folder in the editor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GlobalSourceControlOptionsController()
        {
            // The combo box is used only as a text box with a browse button: the default buttons
            // are replaced and its popup is always cancelled.
            repositoryItemFolderEditSourceFolder = new RepositoryItemComboBox();
            repositoryItemFolderEditSourceFolder.Buttons.Clear();
            repositoryItemFolderEditSourceFolder.Buttons.Add(new EditorButton(ButtonPredefines.Close));
            repositoryItemFolderEditSourceFolder.TextEditStyle = TextEditStyles.Standard;
            // The sender is the editor being edited, so one handler serves whichever folder option
            // was clicked.
            repositoryItemFolderEditSourceFolder.ButtonClick += (sender, e) =>
            {
                ComboBoxEdit edit = (ComboBoxEdit)sender;
                try
                {
                    FolderBrowserDialogExtended dialog = new FolderBrowserDialogExtended();
                    // An empty text leaves the dialog at its own starting folder instead of
                    // passing an empty path.
                    if (!string.IsNullOrEmpty(edit.Text))
                    {
                        dialog.DirectoryPath = edit.Text;
                    }
                    // If the dialog is cancelled the current text stays unchanged.
                    if (dialog.ShowDialog(edit.FindForm()) == DialogResult.OK)
                    {
                        edit.Text = dialog.DirectoryPath;
                    }
                }
                catch (System.Exception ex)
                {
                    // Any failure while browsing is rethrown as MessageException with the same
                    // message, keeping the original as inner exception.
                    throw new MessageException(ex.Message, ex);
                }
            };
            // Cancelling every popup request keeps the empty drop-down list from ever opening.
            repositoryItemFolderEditSourceFolder.QueryPopUp += (obj, args) => { args.Cancel = true; };
        }

        #region IOptionGroupController Members

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetName(object context, IOptionGroup group, string name)
        {
            // Returning null leaves option naming to the caller's default.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual string GetDisplayText(object context, IOptionGroup group, string name)
        {
            // Only the two folder options get captions here; every other name, including
            // IncludeDependencies, returns null.
            switch (name)
            {
                case "SourceFolderRoot":
                    return SourceControlSR.Option_SourceFolderRootCaption;
                case "LinkFolderRoot":
                    return SourceControlSR.Option_LinkFolderRootCaption;
                
                default:
                    return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual string GetDescription(object context, IOptionGroup group, string name)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool IsEnabled(object context, IOptionGroup group, string name)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool IsVisible(object context, IOptionGroup group, string name)
        {
            return true;
        }

        /// <summary>
        /// Returns true if option has a special editor.
        /// </summary>
        /// <param name="context">Custom context.</param>
        /// <param name="group">Option group.</param>
        /// <param name="name">Option name.</param>
        /// <returns>True if option has a special editor.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasSpecialEditor(object context, IOptionGroup group, string name)
        {
            return false;
        }

        /// <summary>
        /// Gets option default value.
        /// </summary>
        /// <param name="context">Custom context.</param>
        /// <param name="group">Option group.</param>
        /// <param name="name">Option name.</param>
        /// <returns>Option default value.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetDefaultValue(object context, IOptionGroup group, string name)
        {
            return group.GetDefaultValue(name);
        }

        /// <summary>
        /// Gets option value.
        /// </summary>
        /// <param name="context">Custom context.</param>
        /// <param name="group">Option group.</param>
        /// <param name="name">Option name.</param>
        /// <returns>Option value.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetValue(object context, IOptionGroup group, string name)
        {
            return group.GetValue(name);
        }

        /// <summary>
        /// Sets option value.
        /// </summary>
        /// <param name="context">Custom context.</param>
        /// <param name="group">Option group.</param>
        /// <param name="name">Option name.</param>
        /// <param name="value">Option value.</param>
        /// <param name="optionsToRefresh">Reference to list of options displaying on the current options page - these options will be refreshed after applying the changes.</param>
        /// <returns>True of the option was successfully set.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetValue(object context, IOptionGroup group, string name, object value, IList<string> optionsToRefresh)
        {
            // Every value is accepted and stored as given; no path check is made here.
            group.SetValue(name, value);
            return true;
        }

        /// <summary>
        /// Allows to invoke special editor in order to edit multiple option values.
        /// For example, allows to invoke a file selection dialog in order to edit list of assembly references in a compilation options.
        /// </summary>
        /// <param name="context">Custom context.</param>
        /// <param name="group">Option group.</param>
        /// <param name="name">Option name.</param>
        /// <param name="optionsToRefresh">Reference to list of options displaying on the current options page - these options will be refreshed after applying the changes.</param>
        /// <returns>True if changes were applied successfully.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Edit(object context, IOptionGroup group, string name, IList<string> optionsToRefresh)
        {
            // Nothing opens here; the folder dialog is wired into the editor from GetEditor
            // instead.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OnValueChanging(object context, IOptionGroup group, string name, object newValue, IList<string> optionsToRefresh)
        {
            // Returning true lets every change go ahead.
            return true;
        }
        #endregion

        #region IOptionGroupEditorController Members

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RepositoryItem GetEditor(object context, IOptionGroup group, string name)
        {
            // Both folder options get the shared folder editor; null for other names leaves their
            // editor to the caller's default.
            switch (name)
            {
                case "LinkFolderRoot":
                case "SourceFolderRoot":
                    return repositoryItemFolderEditSourceFolder;
                default:
                    return null;
            }
        }

        #endregion
    }
}
