/*
 * Builds the whole dialog in its constructor from the items passed in: a caption on top, the items
 * listed in the middle, and OK and Cancel buttons at the bottom that each close it with their own
 * DialogResult.
 */
namespace CheckDependency
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using ComparisonItems;
    using Devart.Shell.Controls;
    using DevExpress.XtraEditors;

    /// <summary>
    /// Lists the objects that the chosen ones depend on and that were not chosen; OK takes them
    /// into the job (they are checked already), Cancel stops the job.
    /// </summary>
    internal class CheckDependencyForm : SizeableDialog
    {
        public CheckDependencyForm(List<IComparisonItem> dependentItems)
        {
            Text = Devart.SytaTor.SourceControlSR.DependentObjectsCaption;
            ClientSize = new Size(420, 260);
            var caption = new LabelControl { Text = Devart.SytaTor.SourceControlSR.DependentObjectsText, Dock = DockStyle.Top, Padding = new Padding(8) };
            var list = new ListBox { Name = "objects", Dock = DockStyle.Fill };
            // Each line is the type, a space, then the owner and a dot when Owner is not empty,
            // then the name: Table, dbo and Orders give "Table dbo.Orders", and an empty owner
            // gives "Table Orders".
            list.Items.AddRange(dependentItems.Select(i => (object)(i.Type + " " + (string.IsNullOrEmpty(i.Owner) ? string.Empty : i.Owner + ".") + i.ObjectName)).ToArray());
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new SimpleButton { Name = "btCancel", Text = Devart.Shell.GlossaryRes.CancelButton, DialogResult = DialogResult.Cancel };
            var ok = new SimpleButton { Name = "btOk", Text = Devart.Shell.GlossaryRes.OkButton, DialogResult = DialogResult.OK };
            // With right-to-left flow the first control added sits at the right edge, so Cancel is
            // rightmost and OK is to its left.
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            // WinForms docks the controls added last first, so the list is added before the
            // caption and buttons and fills only the space they leave.
            Controls.Add(list);
            Controls.Add(caption);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
