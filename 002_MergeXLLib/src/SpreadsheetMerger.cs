using System;
using System.Threading;

namespace MergeXLLib
{
	/// <summary>
	/// Merges the data cells of every consolidated workbook's sources into it.
	/// </summary>
	public static class SpreadsheetMerger
	{
		public static void MergeAndWrite(Application app, IWorkbookWriter writer, IProgress<object> progress, CancellationToken token = default(CancellationToken))
		{
			throw new NotImplementedException();
		}
	}
}
