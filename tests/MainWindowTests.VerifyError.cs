using System.Linq;
using NUnit.Framework;

namespace MergeXLLib.UI
{
  public partial class MainWindowTests
  {
    /// <summary>
    /// Checks that the presenter reported an error through the view.
    /// </summary>
    private void VerifyError()
    {
      Assert.IsTrue(mockView.Invocations.Any(i => i.Method.Name == "DisplayError"), "DisplayError was not called");
    }
  }
}
