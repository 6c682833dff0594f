/*
 * Drives the cross-section editor by tracking the selected section and managing the shared
 * Cube.App.CrossSections array. It adds, edits and deletes sections, updates their selected rows,
 * columns and workbooks, sets Cube.IsAppDirty after each change and asks the view to refresh.
 * Calculate runs the section's slicing and writing on a background task and reports the outcome on
 * the caller's synchronization context. WaitForTasks blocks until that work ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using NLog;
using System.Diagnostics;

namespace MergeXLLib.UI
{
    public class CrossSectionWindow : ICrossSectionWindow
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private ICrossSectionWindowView view = null;              // view component
        private IList<CrossSection> sectionsList = null;  // shortcut for control

        /// <summary>
        /// Null means nothing is selected; Delete, UpdateDetails, Calculate and View then return at
        /// once.
        /// </summary>
        private CrossSection selectedSection = null;  // shortcut for control

        private Task calculateTask = null;  // current calculation task

        // Constructor
        public CrossSectionWindow(ICrossSectionWindowView view)
        {
            this.view = view;

            // Load the treeview
            foreach( var cs in Cube.App.CrossSections )
                view.AddToList(cs);
        }

        // Interface ICrossSectionWindow

        public void Select(CrossSection section = null)
        {
            logger.Trace("Select");

            selectedSection = section;

            // Setup the UI for the given section
            view.SetupDisplay(section);
            view.RefreshSummary(section);
        }

        public void Delete()
        {
            logger.Trace("Delete");

            if( selectedSection == null )
                return;

            if( !view.ConfirmDelete(selectedSection) )
                return;

            // Except filters by equality and yields distinct items, so duplicate entries collapse
            // as well.
            Cube.App.CrossSections = Cube.App.CrossSections.Except(new[] { selectedSection }).ToArray();
            Cube.IsAppDirty = true;

            // Remove from the treeview
            view.RemoveFromList(selectedSection);

            Select(null);
        }

        public CrossSection AddNew()
        {
            logger.Trace("AddNew");

            CrossSection section;
            // Only a confirmed section is added and selected, but the out value is returned either
            // way.
            if( view.GetNewDetails(out section) )
            {
                Cube.App.CrossSections = Cube.App.CrossSections.Concat(new[] { section }).ToArray();
                Cube.IsAppDirty = true;

                // Add to the treeview
                view.AddToList(section);

                Select(section);
            }

            return section;
        }

        public void UpdateDetails()
        {
            logger.Trace("UpdateDetails");

            if( selectedSection == null )
                return;

            // A false result leaves the dirty flag and the display untouched.
            if( !view.UpdateDetails(selectedSection) )
                return;

            Cube.IsAppDirty = true;

            view.RefreshInList(selectedSection);  // new name for example

            view.SetupDisplay(selectedSection);
            view.RefreshSummary(selectedSection);
        }

        public void Calculate()
        {
            logger.Trace("Calculate");

            if( selectedSection == null )
                return;

            // If the app is updated, then don't ask
            var mainWindow = Cube.MainWindow;
            if( mainWindow != null )
            {
                // If there are any workbooks not updated yet, then prompt to continue or cancel
                if( Cube.App.Workbooks.Any(wb => mainWindow.GetWorkbookStatus(wb) != WorkbookStatus.Updated) )
                {
                    if( !view.ConfirmContinue(selectedSection) )
                    {
                        logger.Debug("Calculation cancelled due to out of date application");
                        return;
                    }
                }
            }

            view.BeginCalculate();

            // The section is taken now, so choosing or deleting another section while the task
            // waits to run does not change what is computed.
            var section = selectedSection;
            // The task is created unstarted so the continuation is attached before it can run.
            // Cube.App.Blueprints, TemplateWorkbookPath and Cube.Writer are read inside the
            // lambda, so their values at run time are used.
            calculateTask = new Task( () =>
            {
                CrossSection.SliceAndWrite(section, Cube.App.Blueprints, Cube.App.TemplateWorkbookPath, Cube.Writer);
                } 
            );
            // The continuation runs on both success and failure, so EndCalculate follows
            // BeginCalculate either way. FromCurrentSynchronizationContext needs a current
            // synchronization context, so Calculate must be called from the UI thread.
            calculateTask.ContinueWith
            (
                (task) =>
                {
                    view.EndCalculate();

                    // Display any exceptions
                    if( task.Exception != null )
                    {
                        logger.ErrorException("Cross Section", task.Exception);
                        // task.Exception is an AggregateException wrapping what SliceAndWrite
                        // threw.
                        view.DisplayError(task.Exception);
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext()
            );

            calculateTask.Start();
        }

        public void View()
        {
            logger.Trace("View");

            if( selectedSection == null )
                return;

            var outFile = selectedSection.OutputPath.ToCanonicalPath();
            if( !File.Exists(outFile) )
                return;  // not found

            // UseShellExecute opens the file with its associated program rather than launching it
            // as an executable.
            Process.Start(new ProcessStartInfo(outFile) { UseShellExecute = true });
        }

        public void SetRows(string sheetName, IEnumerable<int> rows)
        {
            logger.Trace("SetRows");

            if( selectedSection != null )
            {
                // Keeps the old order for rows that are still chosen and appends new ones in the
                // given order, dropping duplicates. For example, old [5,2,8] with rows [8,1,5]
                // gives [5,8,1].
                selectedSection.Rows[sheetName] = selectedSection.Rows[sheetName]
                    .Intersect(rows)
                    .Concat(rows.Except(selectedSection.Rows[sheetName]))
                    .ToArray();
                Cube.IsAppDirty = true;
            }

            // Runs even with no selection, passing null to the view.
            view.RefreshSummary(selectedSection);
        }

        public void SetColumns(string sheetName, IEnumerable<int> columns)
        {
            logger.Trace("SetColumns");

            if( selectedSection != null )
            {
                // Same order-keeping merge as SetRows.
                selectedSection.Columns[sheetName] = selectedSection.Columns[sheetName]
                    .Intersect(columns)
                    .Concat(columns.Except(selectedSection.Columns[sheetName]))
                    .ToArray();
                Cube.IsAppDirty = true;
            }

            view.RefreshSummary(selectedSection);
        }

        public void SetWorkbooks(IEnumerable<WorkbookVertex> workbooks)
        {
            logger.Trace("SetWorkbooks");

            if( selectedSection != null )
            {
                // Same merge for workbooks, compared by WorkbookVertex equality.
                selectedSection.Workbooks = selectedSection.Workbooks
                    .Intersect(workbooks)
                    .Concat(workbooks.Except(selectedSection.Workbooks))
                    .ToArray();
                Cube.IsAppDirty = true;
            }

            view.RefreshSummary(selectedSection);
        }

        public void WaitForTasks()
        {
            // Only the latest calculation is tracked, since each Calculate overwrites
            // calculateTask, and its continuation isn't waited for. WaitAll rethrows a faulted
            // task's error as an AggregateException.
            var tasks = new[] { calculateTask };
            Task.WaitAll(tasks.Where(t => t != null).ToArray());
        }
    }
}
