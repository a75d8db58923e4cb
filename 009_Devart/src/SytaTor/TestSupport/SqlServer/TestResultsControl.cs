/*
 * Shows the results of a SQL Server test run in a grid and lets the user start, stop and re-run
 * tests through an executor service. The executor's Starting event rebuilds the grid's list from
 * the tests about to run and resets the counters and the checked set. TestExecuting and
 * TestExecuted then update matching rows on the UI thread, and Finished hides the progress bar.
 * Toolbar buttons, the popup menu, Ctrl+R and double-clicks feed model lists back into the
 * executor. UpdateUI recomputes button states whenever the data, the check marks or the running
 * state change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Controls;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Devart.SytaTor.TestSupport.SqlServer
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class TestResultsControl : ToolWindowControl
    {
        #region Fields

        /// <summary>
        /// Models whose rows are checked. Being a set, repeated adds or removals of the same model
        /// are no-ops. It is cleared when a run starts and drives the Run Checked button and the
        /// footer count.
        /// </summary>
        private readonly HashSet<IDbObjectModel> checkedTests = new HashSet<IDbObjectModel>();
        private ITestExecutorService testExecutorService;
        /// <summary>
        /// Null until the first run starts, so the footer treats null as zero tests.
        /// </summary>
        private BindingList<TestResultViewModel> dataSource;
        /// <summary>
        /// Number of tests that finished as Succeded in the current run; reset to zero in the
        /// Starting handler.
        /// </summary>
        private int testsSucceded;

        #endregion

        #region Constructors

        public TestResultsControl()
        {
            // Must run first because every designer field used below is created here;
            // InitComboBoxItem also reads testsGrid.Font.
            InitializeComponent();
            InitializeStrings();
            InitComboBoxItem();
            HelpKeyword = DbHelpKeywords.TestResultsWindow;
            gvMainView.AddCheckColumn(checkColumn);

            IImageRepository images = ServiceManager.Images;
            barManager.Images = images.ImageList;

            btRunCheckedTests.ImageIndex = images.GetImageIndex(4404);
            btRunAllTests.ImageIndex = images.GetImageIndex(4404);
            btRunSelected.ImageIndex = images.GetImageIndex(4403);
            btRunCheckedTests.ImageIndex = images.GetImageIndex(4411);
            btStopTests.ImageIndex = images.GetImageIndex(1307);
            btOpenTest.ImageIndex = images.GetImageIndex(4413);

            testExecutorService = ServiceManager.GetService<ITestExecutorService>();
            // The grid is filled only by these executor events; nothing here loads tests on its
            // own.
            testExecutorService.TestExecuting += testExecutorService_TestExecuting;
            testExecutorService.TestExecuted += testExecutorService_TestExecuted;
            testExecutorService.Starting += testExecutorService_Starting;
            testExecutorService.Finished += testExecutorService_Finished;
        }
        
        #endregion

        #region Properties

        IDbObjectModel FocusedModel
        {
            // A negative handle means no data row is focused, and then the property returns null
            // instead of calling GetRow.
            get { return gvMainView.FocusedRowHandle < 0 ? null : ((TestResultViewModel)gvMainView.GetRow(gvMainView.FocusedRowHandle)).Model; }
        }
        
        #endregion
        
        #region Methods

        private void InitComboBoxItem()
        {
            riImageComboBox.SmallImages = ServiceManager.Images.ImageList;
            // Every status gets an entry so the read-only Status column can show an image and text
            // for any value a row may hold.
            AddComboBoxItem(TestStatus.None);
            AddComboBoxItem(TestStatus.Pending);
            AddComboBoxItem(TestStatus.Executing);
            AddComboBoxItem(TestStatus.Succeded);
            AddComboBoxItem(TestStatus.Failed);
            AddComboBoxItem(TestStatus.Aborted);
            AddComboBoxItem(TestStatus.Error);
            AddComboBoxItem(TestStatus.NotExecuted);
        }

        private void UpdateUI()
        {
            // Run Checked needs at least one checked test and Run All needs a non-empty list; both
            // are disabled while the executor is running, and Stop is enabled only then.
            btRunCheckedTests.Enabled = !testExecutorService.IsRunning && checkedTests.Count > 0;
            btRunAllTests.Enabled = !testExecutorService.IsRunning && dataSource.Count > 0; ;
            btStopTests.Enabled = testExecutorService.IsRunning;
        }

        private void AddComboBoxItem(TestStatus status)
        {
            int index = ServiceManager.Images.GetImageIndex(status.GetImageId());
            string statusStr = status.GetStatusString();
            var item = new ImageComboBoxItem(statusStr, status, index);
            riImageComboBox.Items.Add(item);
            // NotExecuted is added last and its text sets the Status column width, e.g. an
            // 80-pixel string gives a width of 105, leaving room for the image.
            if (status == TestStatus.NotExecuted)
            {
                Size statusStrSize = TextRenderer.MeasureText(statusStr, testsGrid.Font);
                statusColumn.Width = statusStrSize.Width + 25;
            }
        }

        private void UpdateCheckedTests(TestResultViewModel testItem)
        {
            // A null row, such as one that is not a TestResultViewModel, is ignored.
            if (testItem != null)
            {
                if (testItem.IsChecked)
                {
                    checkedTests.Add(testItem.Model);
                }
                else
                {
                    checkedTests.Remove(testItem.Model);
                }
            }
        }

        private void RunTests(IEnumerable<IDbObjectModel> tests)
        {
            testExecutorService.Start(tests);
        }

        #endregion

        #region Event Handlers

        #region BarItems Menu

        private void btRunTests_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Uses each row's IsChecked flag rather than the checkedTests set.
            RunTests(
                dataSource
                    .Where(item => item.IsChecked)
                    .Select(item => item.Model)
                );
        }

        private void btRunSelected_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Needs a focused data row, but then runs every selected row, since the view allows
            // multi-select. ToArray captures the selection now, not when the executor enumerates
            // it.
            if (gvMainView.FocusedRowHandle >= 0)
            {
                RunTests(gvMainView.GetSelectedRows().Select(f => ((TestResultViewModel)gvMainView.GetRow(f)).Model).ToArray());
            }
        }

        private void btOpenTest_ItemClick(object sender, ItemClickEventArgs e)
        {
            // ValidateLaysense runs only when the resolved product info implements ILaysenseInfo.
            var laysense = ServiceManager.GetContainer(Constants.SqlProviderId).Resolve<Devart.Shell.IProductInfo>() as ILaysenseInfo;
            if (laysense != null)
                laysense.ValidateLaysense(0);

            if (gvMainView.FocusedRowHandle >= 0)
            {
                TestUtils.OpenTest(FocusedModel);
            }
        }

        private void btRunAllTests_ItemClick(object sender, ItemClickEventArgs e)
        {
            testExecutorService.Start(dataSource.Select(f => f.Model));
        }

        #endregion

        #region CheckBox

        private void riCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            // Commits the check box value at once, so CellValueChanged fires and checkedTests and
            // the buttons update without leaving the cell.
            gvMainView.PostEditor();
        }

        #endregion

        #region ITestExecutorService

        private void testExecutorService_TestExecuting(object sender, TestEventArgs e)
        {
            // Rows are matched by reference to the model object, so a test the list does not hold
            // is skipped.
            TestResultViewModel test = dataSource.FirstOrDefault(item => ReferenceEquals(item.Model, e.Test));
            if (test != null)
            {
                Action action = () =>
                {
                    test.Status = TestStatus.Executing;
                };

                // Executor events may arrive on another thread; the row change is marshalled to
                // the UI thread when needed.
                if (InvokeRequired)
                    Invoke(action);
                else
                    action();
            }
        }

        private void testExecutorService_TestExecuted(object sender, TestExecutedEventArgs e)
        {
            // The progress bar advances for every executed test, even one with no matching row.
            // Starting must already have set EditValue to 0, or this cast fails.
            int value = (int)biProgress.EditValue;
            biProgress.EditValue = value + 1;
            TestResultViewModel test = dataSource.FirstOrDefault(item => ReferenceEquals(item.Model, e.Test));
            if (test != null)
            {
                Action action = () =>
                {
                    test.Status = e.Result.Status;
                    test.ErrorMessage = e.Result.Message;
                    // A test that did not succeed is checked automatically, so Run Checked Tests
                    // re-runs just the failures; only successes add to testsSucceded.
                    if (test.Status != TestStatus.Succeded)
                        test.IsChecked = true;
                    else
                        testsSucceded++;
                    UpdateCheckedTests(test);
                    gvMainView.UpdateSummary();
                };
                if (InvokeRequired)
                    Invoke(action);
                else
                    action();
            }
        }

        private void testExecutorService_Starting(object sender, TestsEventArgs e)
        {
            // Each run gets a fresh list with every test Pending, so earlier results are dropped.
            var items = new BindingList<TestResultViewModel>();
            foreach (var dbObjectModel in e.Tests)
            {
                items.Add(new TestResultViewModel(dbObjectModel)
                            {
                                Status = TestStatus.Pending
                            });
            }

            riProgress.Minimum = 0;
            // One step per test, e.g. 12 tests give a 0 to 12 range that TestExecuted fills one by
            // one.
            riProgress.Maximum = items.Count;
            riProgress.Step = 1;
            biProgress.EditValue = 0;
            biProgress.Visibility = BarItemVisibility.Always;
            checkedTests.Clear();
            testsSucceded = 0;
            // The field is set before the grid's DataSource, so the DataSourceChanged handler's
            // UpdateUI already sees the new list.
            testsGrid.DataSource = dataSource = items;
            UpdateUI();
        }

        private void testExecutorService_Finished(object sender, TestsEventArgs e)
        {
            biProgress.Visibility = BarItemVisibility.Never;
            UpdateUI();
        }

        #endregion

        private void testsGrid_DataSourceChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void gvMainView_DoubleClick(object sender, EventArgs e)
        {
            var laysense = ServiceManager.GetContainer(Constants.SqlProviderId).Resolve<Devart.Shell.IProductInfo>() as ILaysenseInfo;
            if (laysense != null)
                laysense.ValidateLaysense(0);

            // MousePosition is in screen coordinates and is converted into grid coordinates for
            // the hit test.
            Point pt = testsGrid.PointToClient(Control.MousePosition);
            var hitInfo = gvMainView.CalcHitInfo(pt);
            // Double-clicking the check box only toggles it; any other cell of a data row opens
            // that test.
            if (hitInfo.Column != checkColumn)
            {
                if (hitInfo.InRow || hitInfo.InRowCell)
                {
                    var row = gvMainView.GetRow(hitInfo.RowHandle) as TestResultViewModel;
                    if (row != null)
                        TestUtils.OpenTest(row.Model);
                }
            }
        }

        private void gvMainView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Only check-column edits change checkedTests, but buttons are refreshed for any cell
            // change.
            if (e.Column == checkColumn)
            {
                var row = gvMainView.GetRow(e.RowHandle) as TestResultViewModel;
                UpdateCheckedTests(row);
            }
            UpdateUI();
        }

        private void gvMainView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            btOpenTest.Enabled = gvMainView.FocusedRowHandle >= 0;
            // The menu is shown explicitly only when the list has rows and the click falls on the
            // empty-row area.
            if (testsGrid.DataSource != null
                && ((IList)testsGrid.DataSource).Count > 0
                && e.HitInfo.HitTest == GridHitTest.EmptyRow)
            {
                gridMenu.ShowPopup(barManager, testsGrid.PointToScreen(e.Point));
            }
        }

        private void gvMainView_KeyDown(object sender, KeyEventArgs e)
        {
            if (btRunCheckedTests.Enabled
                && e.KeyCode == Keys.R
                && e.Control)
            {
                // The handler ignores its arguments, so passing null is enough; the Enabled check
                // keeps the shortcut in step with the button.
                btRunTests_ItemClick(sender, null);
            }
        }

        private void btStopTests_ItemClick(object sender, ItemClickEventArgs e)
        {
            testExecutorService.Stop();
        }

        private void gvMainView_CustomDrawFooter(object sender, RowObjectCustomDrawEventArgs e)
        {
            e.Painter.DrawObject(e.Info);
            Rectangle bounds = e.Bounds;
            if (ServiceManager.VisualStyle.Style.IsOneOf(VisualStyle.DevExpress2013, VisualStyle.DevExpress2012blue,
                VisualStyle.DevExpress2012black, VisualStyle.DevExpress2012white, VisualStyle.Office2013,
                VisualStyle.VS2013Light, VisualStyle.VS2013Blue, VisualStyle.VS2013Dark, VisualStyle.UseSystemStyle))
            {
                // Some listed visual styles get a 4-pixel inset for the summary text, the others 8
                // pixels.
                bounds.Inflate(-4, -4);
            }
            else
            {
                bounds.Inflate(-8, -8);
            }

            int totalTestsCount = dataSource == null ? 0 : dataSource.Count;
            // The not-succeeded count is total minus successes, so it includes pending tests: with
            // 10 tests and 7 succeeded mid-run, it shows 3, 7, 10 and the checked count.
            string summary = string.Format(TestSupportSR.TestResultsSummary,
                                      totalTestsCount - testsSucceded, testsSucceded,
                                      totalTestsCount, checkedTests.Count );
            e.Graphics.DrawString(summary, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), bounds);

            // Marks the footer as drawn so the default footer painting does not draw over the
            // summary.
            e.Handled = true;
        }

        #endregion
    }
}
