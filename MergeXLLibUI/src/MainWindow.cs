/*
 * Acts on the view's commands by changing the shared Cube.App and Cube.IsAppDirty, then tells the
 * view what to redraw. SetDirty and SetAppFile both end in SetTitle, so the window title tracks
 * the app's name and unsaved state. Opening, creating and closing all go through CloseApp first,
 * which may ask to save and can stop the whole command. Merge, verify and conform run on the
 * thread pool through RunAsync, and their results and refreshes come back on the synchronization
 * context that was current when the command started. Each workbook's file is watched, and a change
 * refreshes the tree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;

namespace MergeXLLib.UI
{
    /// <summary>
    /// Presenter of the main window: the application file, the workbook tree and the background
    /// merge, verify and conform, all through Cube and the view.
    /// </summary>
    public class MainWindow : IMainWindow
    {
        /// <summary>
        /// Returned by view.AskSaveChanges: Cancel stops the close, and Save also stops it when the
        /// save's path dialog is then cancelled.
        /// </summary>
        public enum SaveChangesResponse { Save, DontSave, Cancel }

        /// <summary>
        /// RunAsync picks Warning for a cancelled run, Error for a failed one and Info for one that
        /// finished.
        /// </summary>
        public enum StatusIcon { Info, Warning, Error }

        private static Logger logger = LogManager.GetCurrentClassLogger();

        private IMainWindowView view;                   // view component
        /// <summary>
        /// Default parent for AddWorkbook and AddExistingFiles, and the target of remove, view and
        /// properties when no workbook is passed; CloseApp clears it, and so does a removal that
        /// takes it out of the app.
        /// </summary>
        private WorkbookVertex selected;                 // selected workbook
        /// <summary>
        /// Grows by one continuation per RunAsync call until WaitForTasks clears it.
        /// </summary>
        private List<Task> tasks = new List<Task>();     // continuations of the background tasks
        /// <summary>
        /// Each holds only the source of the latest merge or verify, so a cancel reaches only that
        /// run; conform keeps none and is cancelled only through the callback given to the view.
        /// </summary>
        private CancellationTokenSource mergeCancel, verifyCancel;

        // The last verify's errors, keyed by canonical path
        private IDictionary<string, IEnumerable<VerifyError>> verifyErrors = new Dictionary<string, IEnumerable<VerifyError>>();

        // Constructor
        public MainWindow(IMainWindowView view)
        {
            this.view = view;
            Cube.MainWindow = this;

            // A changed workbook file changes its status
            FileMonitor.FileChanged += (s, e) => view.InvokeOnThread(() => view.RefreshTree());
        }

        /// <summary>
        /// Stays "Untitled" until SetAppFile names it after the file name without extension; it
        /// appears in the title and the save prompt.
        /// </summary>
        public string AppName { get; set; } = "Untitled";
        public string AppFilePath { get; set; }

        // Interface IMainWindow

        public void NewApp()
        {
            logger.Trace("NewApp");

            // Closing leaves a new, empty app
            CloseApp();
        }

        public void OpenApp(string filePath = null)
        {
            logger.Trace("OpenApp");

            // If the user cancels the save prompt, the current app stays open and nothing is
            // loaded.
            if( !CloseApp() )
                return;
            if( filePath == null && !view.BrowseForApp(out filePath) )
                return;

            if( !File.Exists(filePath) )
            {
                view.DisplayError("The file {0} does not exist", filePath);
                view.RemoveRecentFile(filePath);
                return;
            }

            // Workbook paths of the app are relative to its folder
            Environment.SetEnvironmentVariable(Application.AppRootName, Path.GetDirectoryName(Path.GetFullPath(filePath)));
            try
            {
                // If loading throws, Cube.App stays the empty app that CloseApp left, and the
                // title still reads "Untitled".
                Cube.App = Application.FromFile(filePath);
            }
            catch( WrongApplicationKindException )
            {
                view.DisplayError("{0} belongs to the Full version of {1}", filePath, Application.AppName);
                return;
            }
            catch( Exception ex )
            {
                logger.ErrorException("OpenApp", ex);
                view.DisplayError(ex);
                return;
            }

            // Every workbook is watched, not only the top-level ones the tree is loaded from.
            SetAppFile(filePath);
            view.LoadTree(Cube.App.TopLevelWorkbooks());
            foreach( var wb in Cube.App.Workbooks )
                Watch(wb);
            view.AddRecentFile(filePath);
        }

        /// <summary>
        /// Returns false only when the path dialog is cancelled; an exception from ToFile reaches
        /// the caller with the dirty flag still set.
        /// </summary>
        public bool SaveApp(bool saveAs = false)
        {
            logger.Trace("SaveApp");

            var filePath = AppFilePath;
            // An unsaved app or a save-as asks for a path; for example, D:\work\plan.app gives
            // AppName "plan".
            if( (filePath == null || saveAs) && !view.GetAppFilePath(AppName, out filePath) )
                return false;

            Environment.SetEnvironmentVariable(Application.AppRootName, Path.GetDirectoryName(Path.GetFullPath(filePath)));
            Cube.App.ToFile(filePath, overwrite: true);
            Cube.IsAppDirty = false;
            SetAppFile(filePath);
            view.AddRecentFile(filePath);
            return true;
        }

        /// <summary>
        /// Returns false only when the user cancels; otherwise it leaves an empty, clean app with
        /// no watchers, selection, verify results or tree.
        /// </summary>
        public bool CloseApp()
        {
            logger.Trace("CloseApp");

            if( Cube.IsAppDirty )
            {
                var response = view.AskSaveChanges(AppName);
                if( response == SaveChangesResponse.Cancel || (response == SaveChangesResponse.Save && !SaveApp()) )
                    return false;
            }

            // A new, empty app takes its place
            FileMonitor.ResetWatchers();
            Cube.App = new Application();
            Cube.IsAppDirty = false;
            selected = null;
            verifyErrors.Clear();
            view.ClearTree();
            view.ClearList();
            SetAppFile(null);
            return true;
        }

        public void SelectWorkbook(WorkbookVertex wbVertex)
        {
            logger.Trace("SelectWorkbook");

            selected = wbVertex;
            view.LoadList(wbVertex);
        }

        /// <summary>
        /// Returns null when the path dialog is cancelled, when a plain workbook would go to the
        /// top level, when the parent is plain, or when the Lite limit would be passed.
        /// </summary>
        public WorkbookVertex AddWorkbook(bool isConsolidated, bool forceTopLevel = false)
        {
            logger.Trace("AddWorkbook");

            var path = view.GetNewWorkbookPath();
            if( string.IsNullOrEmpty(path) )
                return null;  // cancelled

            // With forceTopLevel set, the selection is ignored and the workbook must be
            // consolidated.
            var parent = forceTopLevel ? null : selected;
            if( parent == null && !isConsolidated )
            {
                view.DisplayError("A workbook that is not consolidated can't be at the top level");
                return null;
            }
            if( parent != null && !parent.IsConsolidated )
            {
                view.DisplayError("{0} is not consolidated, so it can't hold workbooks", parent.DisplayName);
                return null;
            }
            if( !CanAdd(1) )
                return null;

            return Add(path, isConsolidated, parent);
        }

        public bool RemoveWorkbook(WorkbookVertex wbVertex = null, bool onlyChildren = false)
        {
            logger.Trace("RemoveWorkbook");

            wbVertex = wbVertex ?? selected;
            if( wbVertex == null || !view.ConfirmDelete(wbVertex, onlyChildren) )
                return false;

            // With onlyChildren, each direct source is removed and the workbook itself stays;
            // Sources is copied to an array first because removal changes it.
            foreach( var wb in onlyChildren ? wbVertex.Sources.ToArray() : new[] { wbVertex } )
            {
                // The first target is taken as the parent; a top-level workbook gives null, which
                // Outdate ignores.
                var parent = wb.Targets.FirstOrDefault();
                Cube.App.RemoveWorkbook(wb, parent);
                view.RemoveFromTree(wb);
                Outdate(parent);  // it lost a source
            }

            // The selected workbook may be gone after the removal, so the selection is dropped
            // then.
            if( selected != null && !Cube.App.Workbooks.Contains(selected) )
                selected = null;
            SetDirty();
            return true;
        }

        public void ViewWorkbook(string filePath = null)
        {
            logger.Trace("ViewWorkbook");

            // Falls back to the selected workbook; with neither a path nor a selection, nothing
            // opens.
            filePath = filePath ?? (selected == null ? null : selected.WorkbookPath);
            if( filePath == null )
                return;

            try
            {
                // Opens the file with its shell association; a failure is shown to the user, not
                // thrown.
                Process.Start(new ProcessStartInfo(filePath.ToCanonicalPath()) { UseShellExecute = true });
            }
            catch( Exception ex )
            {
                view.DisplayError(ex);
            }
        }

        public void ChangeWorkbookProperties(WorkbookVertex wbVertex = null)
        {
            logger.Trace("ChangeWorkbookProperties");

            wbVertex = wbVertex ?? selected;
            if( wbVertex == null || !view.UpdateWorkbookProperties(wbVertex) )
                return;

            Watch(wbVertex);  // the path may have changed
            SetDirty();
            view.RefreshTree();
        }

        public IEnumerable<WorkbookVertex> AddExistingFiles(IEnumerable<string> filePaths = null)
        {
            logger.Trace("AddExistingFiles");

            var none = Enumerable.Empty<WorkbookVertex>();
            var parent = selected;
            // Files are always added as plain workbooks, so they need a consolidated parent.
            if( parent == null || !parent.IsConsolidated )
            {
                view.DisplayError("Select a consolidated workbook to hold the files");
                return none;
            }

            // The paths come from the argument, else from the dialog; a null from the dialog
            // counts as no files.
            var paths = (filePaths ?? view.GetExistingWorkbookPaths() ?? new string[0]).ToArray();
            if( paths.Length == 0 )
                return none;

            var relative = view.MakeExistingPathsRelative();
            if( relative == null )
                return none;  // cancelled
            // Making paths relative needs a saved app, since the root is taken from the app file's
            // folder.
            if( relative.Value && AppFilePath != null )
            {
                // Paths inside the app folder become %XL_APPROOT%/...
                var root = Path.GetDirectoryName(Path.GetFullPath(AppFilePath)) + Path.DirectorySeparatorChar;
                // For an app at C:\apps\a.app, the root is "C:\apps\", so C:\apps\data\x.xlsx
                // becomes AppRoot combined with "data\x.xlsx", while C:\other\y.xlsx is kept. The
                // trailing separator keeps C:\apps2\... from matching.
                paths = paths.Select(p => Path.GetFullPath(p).StartsWith(root)
                    ? Path.Combine(Application.AppRoot, Path.GetFullPath(p).Substring(root.Length)) : p).ToArray();
            }

            // The limit is checked for all paths together, so either every file is added or none
            // is.
            if( !CanAdd(paths.Length) )
                return none;

            // ToArray runs each Add now; a lazy Select would add workbooks only when the result is
            // enumerated, and again on each enumeration.
            return paths.Select(p => Add(p, false, parent)).ToArray();
        }

        /// <summary>
        /// Returns false with no message when the move isn't allowed.
        /// </summary>
        public bool MoveWorkbook(WorkbookVertex wbVertex, WorkbookVertex wbNewParent)
        {
            logger.Trace("MoveWorkbook");

            // Never under itself, a descendant or a plain workbook; a plain one can't be top level
            if( wbNewParent == null ? !wbVertex.IsConsolidated
                : !wbNewParent.IsConsolidated || Cube.App.SourcesTransitive(wbVertex, true).Contains(wbNewParent) )
                return false;

            // The old parent is read before the move; both parents lose or gain a source, so both
            // are outdated, and a null parent means the top level.
            var oldParent = wbVertex.Targets.FirstOrDefault();
            Cube.App.MoveWorkbook(wbVertex, wbNewParent);
            Outdate(oldParent);
            Outdate(wbNewParent);

            view.MoveInTree(wbVertex, wbNewParent);
            SetDirty();
            return true;
        }

        /// <summary>
        /// Checks run in order Missing, Invalid, Outdated, Updated. For example, a consolidated
        /// workbook merged at 10:00 whose source was written at 10:05 is Outdated, and a plain
        /// workbook that exists and has no verify errors is always Updated.
        /// </summary>
        public WorkbookStatus GetWorkbookStatus(WorkbookVertex wbVertex)
        {
            var path = wbVertex.WorkbookPath.ToCanonicalPath();
            if( !File.Exists(path) )
                return WorkbookStatus.Missing;

            IEnumerable<VerifyError> errors;
            // An entry with an empty error list counts as valid.
            if( verifyErrors.TryGetValue(path, out errors) && errors.Any() )
                return WorkbookStatus.Invalid;

            // Outdated when never merged, a source changed since, or a source is not merged itself
            var last = wbVertex.Properties.LastCalculated;
            // The check recurses through the sources, so a missing source, or an outdated
            // consolidated source anywhere below, outdates every workbook above it; an Invalid
            // source does not.
            if( wbVertex.IsConsolidated && (last == DateTime.MinValue || wbVertex.Sources.Any(s =>
                File.GetLastWriteTime(s.WorkbookPath.ToCanonicalPath()) > last
                || GetWorkbookStatus(s) is WorkbookStatus.Outdated or WorkbookStatus.Missing)) )
                return WorkbookStatus.Outdated;

            return WorkbookStatus.Updated;
        }

        public void Merge()
        {
            logger.Trace("Merge");

            // The merge sets LastCalculated
            SetDirty();
            // The progress maximum is the number of consolidated workbooks. The lambda reads
            // Cube.App and Cube.Writer when it runs on the pool thread, not when Merge is called.
            mergeCancel = RunAsync("Merge", Cube.App.Workbooks.Count(wb => wb.IsConsolidated),
                (progress, token) => SpreadsheetMerger.MergeAndWrite(Cube.App, Cube.Writer, progress, token));
        }

        public void CancelMerge()
        {
            logger.Trace("CancelMerge");

            if( mergeCancel != null )
                mergeCancel.Cancel();
        }

        public void Verify(IEnumerable<WorkbookVertex> workbooks = null)
        {
            logger.Trace("Verify");

            // The app is captured now, on the calling thread, while errors is assigned on the pool
            // thread and read in the done callback after the work has ended.
            var paths = Paths(workbooks);
            if( paths.Length == 0 || !HasBlueprint() )
                return;

            var app = Cube.App;
            IDictionary<string, IEnumerable<VerifyError>> errors = null;
            verifyCancel = RunAsync("Verify", paths.Length,
                (progress, token) => errors = Maintenance.VerifyWorkbooks(paths, app.Blueprints, app.TemplateWorkbookPath, progress),
                () =>
                {
                    // errors stays null when the work throws or is cancelled before it returns,
                    // and then earlier results are kept.
                    if( errors == null )
                        return;  // failed or cancelled
                    // Results are merged by key, so workbooks not verified this time keep their
                    // earlier errors.
                    foreach( var kv in errors )
                        verifyErrors[kv.Key] = kv.Value;
                    view.ShowVerifyErrors(errors);
                });
        }

        public void CancelVerify()
        {
            logger.Trace("CancelVerify");

            if( verifyCancel != null )
                verifyCancel.Cancel();
        }

        public void EditBlueprint()
        {
            logger.Trace("EditBlueprint");

            // With no blueprint path set, the user is asked for one first.
            if( string.IsNullOrEmpty(Cube.App.TemplateWorkbookPath) )
                ChangeBlueprintLocation();
            if( string.IsNullOrEmpty(Cube.App.TemplateWorkbookPath) )
            {
                view.DisplayError("Choose the blueprint workbook first");
                return;
            }

            view.ShowBlueprintEditor();

            // The workbooks' spreadsheets follow the blueprints
            foreach( var wb in Cube.App.TopLevelWorkbooks().ToArray() )
                Cube.App.UpdateSpreadsheets(wb);
            SetDirty();
        }

        public void ChangeBlueprintLocation()
        {
            logger.Trace("ChangeBlueprintLocation");

            string path;
            if( !view.GetBlueprintPath(out path) )
                return;

            Cube.App.TemplateWorkbookPath = path;
            // Column and row names are refreshed right after the new blueprint path is set.
            Cube.App.RefreshColumnAndRowNames();
            SetDirty();
        }

        public void EditCrossSections()
        {
            logger.Trace("EditCrossSections");

            view.ShowCrossSectionEditor();
        }

        public void InputFromFile()
        {
            logger.Trace("InputFromFile");

            // The import dialog is shown only when HasBlueprint passes, which otherwise shows its
            // own error.
            if( HasBlueprint() )
                view.ShowInputFromFile();
        }

        public void ConformWorkbooks(IEnumerable<WorkbookVertex> workbooks = null)
        {
            logger.Trace("ConformWorkbooks");

            var paths = Paths(workbooks);
            if( paths.Length == 0 || !HasBlueprint() )
                return;

            var app = Cube.App;
            // Each workbook reports once conformed and once written
            RunAsync("Conform", 2 * paths.Length, (progress, token) =>
                Maintenance.ConformAndWrite(paths, app.Blueprints, app.TemplateWorkbookPath, Cube.Writer, token, progress));
        }

        /// <summary>
        /// Call it from a thread other than the one whose synchronization context was current in
        /// RunAsync, since the continuations it waits for are queued there.
        /// </summary>
        public void WaitForTasks()
        {
            logger.Trace("WaitForTasks");

            Task.WaitAll(tasks.ToArray());
            tasks.Clear();
        }

        // Helpers

        /// <summary>
        /// Runs work in the background between BeginAsync and EndAsync; done, the status and the
        /// refresh follow on the UI thread. Progress reports throw once cancelled.
        /// </summary>
        private CancellationTokenSource RunAsync(string name, int maximum, Action<IProgress<object>, CancellationToken> work, Action done = null)
        {
            Action<object> progressAction;
            var cts = new CancellationTokenSource();
            // Passing cts.Cancel lets the view's cancel control stop this run; the view hands back
            // the callback that shows progress.
            view.BeginAsync(out progressAction, cts.Cancel, maximum);
            // Progress<T> posts each report to the synchronization context that is current here,
            // so progressAction runs on that thread.
            var progress = new Progress<object>(o =>
            {
                cts.Token.ThrowIfCancellationRequested();
                if( progressAction != null )
                    progressAction(o);
            });

            // Giving the token to Task.Run means a run cancelled before it starts ends without
            // calling work.
            var task = Task.Run(() => work(progress, cts.Token), cts.Token);
            // The continuation runs on every outcome; FromCurrentSynchronizationContext throws
            // when the calling thread has no context, so RunAsync has to be called from the UI
            // thread.
            tasks.Add(task.ContinueWith(t =>
                {
                    view.EndAsync();
                    // Cancellation is tested first, so a run that throws after a cancel is
                    // reported as cancelled and its exception is not shown.
                    if( cts.IsCancellationRequested )
                        view.SetStatus(StatusIcon.Warning, "{0} cancelled", name);
                    else if( t.Exception != null )
                    {
                        logger.ErrorException(name, t.Exception);
                        view.SetStatus(StatusIcon.Error, "{0} failed", name);
                        // t.Exception is an AggregateException; its first inner exception is the
                        // one work threw.
                        view.DisplayError(t.Exception.InnerException);
                    }
                    else
                        view.SetStatus(StatusIcon.Info, "{0} finished", name);

                    // done runs after success, failure and cancel alike, so it must handle missing
                    // results itself, as Verify does.
                    if( done != null )
                        done();
                    view.RefreshTree();
                    view.RefreshList();
                },
                TaskScheduler.FromCurrentSynchronizationContext()));
            return cts;
        }

        // Adds a workbook under parent (or at the top level), which becomes Outdated
        private WorkbookVertex Add(string path, bool isConsolidated, WorkbookVertex parent)
        {
            // The vertex is created under parent, made consolidated or plain, and given
            // spreadsheets before its parent is outdated and it is shown and watched.
            var wb = Cube.App.AddWorkbook(path, wbParent: parent);
            wb.IsConsolidated = isConsolidated;
            Cube.App.UpdateSpreadsheets(wb);
            Outdate(parent);

            view.AddToTree(wb, parent);
            Watch(wb);
            SetDirty();
            return wb;
        }

        // The Lite version holds at most Application.LiteWorkbookMax workbooks
        private bool CanAdd(int count)
        {
            // If LiteWorkbookMax were 10, then 8 present plus 3 new is refused and 8 plus 2 is
            // allowed; the Full version has no limit.
            if( Cube.App.Version == ApplicationVersion.Lite && Cube.App.Workbooks.Count() + count > Application.LiteWorkbookMax )
            {
                view.DisplayError("This version of {0} holds at most {1} workbooks", Application.AppName, Application.LiteWorkbookMax);
                return false;
            }
            return true;
        }

        private bool HasBlueprint()
        {
            // Both a blueprint workbook path and at least one blueprint are needed.
            if( string.IsNullOrEmpty(Cube.App.TemplateWorkbookPath) || !Cube.App.HasBlueprints )
            {
                view.DisplayError("Set up the blueprint first");
                return false;
            }
            return true;
        }

        // The given workbooks' paths, or those of every plain workbook
        private static string[] Paths(IEnumerable<WorkbookVertex> workbooks)
        {
            // An empty list is treated like null, so nothing selected means every plain workbook;
            // the paths are passed on as stored, not canonical.
            if( workbooks == null || !workbooks.Any() )
                workbooks = Cube.App.Workbooks.Where(wb => !wb.IsConsolidated);
            return workbooks.Select(wb => wb.WorkbookPath).ToArray();
        }

        // Never merged since it changed
        private static void Outdate(WorkbookVertex wbVertex)
        {
            // DateTime.MinValue is the "never merged" value that GetWorkbookStatus checks.
            if( wbVertex != null )
                wbVertex.Properties.LastCalculated = DateTime.MinValue;
        }

        private static void Watch(WorkbookVertex wbVertex)
        {
            // The watcher uses the canonical path, the same form GetWorkbookStatus uses to check
            // the file.
            FileMonitor.AddWatcher(wbVertex.WorkbookPath.ToCanonicalPath());
        }

        private void SetDirty()
        {
            Cube.IsAppDirty = true;
            SetTitle();
        }

        private void SetAppFile(string filePath)
        {
            AppFilePath = filePath;
            // A null path restores the "Untitled" name the app starts with.
            AppName = filePath == null ? "Untitled" : Path.GetFileNameWithoutExtension(filePath);
            SetTitle();
        }

        private void SetTitle()
        {
            // The title is built as the program name, a dash and AppName, with "*" while there are
            // unsaved changes, for example "... - plan*".
            view.SetTitle(string.Format("{0} - {1}{2}", Application.AppName, AppName, Cube.IsAppDirty ? "*" : ""));
        }
    }
}
