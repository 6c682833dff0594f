/*
 * Raises one static FileChanged event when a registered file is created, deleted, renamed or
 * written. AddWatcher records the exact path and starts at most one FileSystemWatcher per
 * directory, which later files in that directory reuse. Each watcher handler checks the event path
 * against the recorded set before raising the event. ResetWatchers forgets all paths and disposes
 * all watchers, so files must be added again afterwards. The event sender is always null.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MergeXLLib
{
	public class FileMonitorEventArgs : EventArgs
	{
		public string FullPath { get; set; }

		public FileMonitorEventArgs(string fullPath)
		{
			FullPath = fullPath;
		}
	}

	public static class FileMonitor
	{
		/// <summary>
		/// Keyed by directory name, so the files of one directory share one watcher.
		/// </summary>
		private static IDictionary<string, FileSystemWatcher> watchers = new Dictionary<string, FileSystemWatcher>();
		/// <summary>
		/// Holds exact paths compared by the default ordinal string comparer, so a path that
		/// differs in case or form from the one the watcher reports will not match.
		/// </summary>
		private static ISet<string> watchPaths = new HashSet<string>();
		public static event EventHandler<FileMonitorEventArgs> FileChanged;
		
		public static void AddWatcher(string filePath)
		{
			// The path is recorded even when its directory already has a watcher.
			watchPaths.Add(filePath);
			var dirName = Path.GetDirectoryName(filePath);
			if (!watchers.ContainsKey(dirName))
			{
				try
				{
					var watcher = new FileSystemWatcher(dirName);
					// FileName covers create, delete and rename events; LastWrite raises Changed
					// events. A file that is only read raises none.
					watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite;
					watcher.Renamed += Watcher_Renamed;
					watcher.Deleted += Watcher_Deleted;
					watcher.Created += Watcher_Created;
					watcher.Changed += Watcher_Changed;
					watchers[dirName] = watcher;
					watcher.EnableRaisingEvents = true;
				}
				catch
				{
					// On failure the path and any partly registered watcher are forgotten, so a
					// later call for that directory tries again. The entry may exist because it is
					// stored before events are enabled.
					watchPaths.Remove(filePath);
					watchers.Remove(dirName);
				}
			}
		}

		public static void ResetWatchers()
		{
			watchPaths.Clear();
			// Watchers are disposed before they are dropped, so none keeps firing.
			foreach (var watcher in watchers.Values)
			{
				watcher.Dispose();
			}
			watchers.Clear();
		}

		static void Watcher_Created(object sender, FileSystemEventArgs e)
		{
			if (FileChanged != null && watchPaths.Contains(e.FullPath))
			{
				FileChanged(null, new FileMonitorEventArgs(e.FullPath));
			}
		}

		static void Watcher_Deleted(object sender, FileSystemEventArgs e)
		{
			if (FileChanged != null && watchPaths.Contains(e.FullPath))
			{
				FileChanged(null, new FileMonitorEventArgs(e.FullPath));
			}
		}

		static void Watcher_Renamed(object sender, RenamedEventArgs e)
		{
			if (FileChanged != null)
			{
				// The old name takes precedence, so a rename between two registered paths raises a
				// single event for the old path.
				if (watchPaths.Contains(e.OldFullPath))
				{
					FileChanged(null, new FileMonitorEventArgs(e.OldFullPath));
				}
				else if (watchPaths.Contains(e.FullPath))
				{
					FileChanged(null, new FileMonitorEventArgs(e.FullPath));
				}
			}
		}

		static void Watcher_Changed(object sender, FileSystemEventArgs e)
		{
			// The ChangeType check keeps the event limited to content changes.
			if (FileChanged != null && e.ChangeType == WatcherChangeTypes.Changed && watchPaths.Contains(e.FullPath))
			{
				FileChanged(null, new FileMonitorEventArgs(e.FullPath));
			}
		}
	}
}
