/*
 * Holds a log file's date, path and size, and shows the date with a shell-formatted size as its
 * display text.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace MergeXL.Controls
{
  internal class LogFileItem
  {
    private DateTime date;
    private string filePath;
    private long fileSize;

    /// <summary>
    /// StrFormatByteSize writes a readable size, such as kilobytes or megabytes, into the buffer
    /// and stops at bufferSize characters.
    /// </summary>
    [DllImport("Shlwapi.dll", EntryPoint = "StrFormatByteSize", CharSet = CharSet.Auto)]
    public static extern Int64 StrFormatByteSize(Int64 fileSize, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder buffer, Int32 bufferSize);

    #region Properties

    public DateTime Date
    {
      get
      {
        return this.date;
      }
      set
      {
        this.date = value;
      }
    }

    public string FilePath
    {
      get
      {
        return this.filePath;
      }
      set
      {
        this.filePath = value;
      }
    }

    public long FileSize
    {
      get
      {
        return this.fileSize;
      }
      set
      {
        this.fileSize = value;
      }
    }

    #endregion

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder(100);

      // The buffer capacity and the size passed are both 100, so the text fits the StringBuilder.
      StrFormatByteSize(this.FileSize, sb, 100);

      // {0:D} uses the current culture's long date pattern; FilePath is left out of the text.
      return string.Format("{0:D} ({1})", this.Date, sb);
    }
  }
}
