using System;

namespace MergeXLLib.UI
{
  /// <summary>
  /// Shared error reporting for views: a formatted message or an exception.
  /// </summary>
  public interface IDisplayErrorView
  {
    /// <summary>
    /// Display an error in a pop-up window.
    /// </summary>
    /// <param name="format"> Message format with holes in it. </param>
    /// <param name="args"> Arguments to put into the holes. </param>
    void DisplayError(string format, params object[] args);

    /// <summary>
    /// Display an exception and alert about it.
    /// </summary>
    /// <param name="ex"> Exception that was reported. </param>
    void DisplayError(Exception ex);
  }
}
