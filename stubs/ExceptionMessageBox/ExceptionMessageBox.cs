// Stand-in for Microsoft.SqlServer.MessageBox.ExceptionMessageBox, which no registry serves: shows
// the exception's message and those of its inner exceptions in an error MessageBox.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.SqlServer.MessageBox
{
    public class ExceptionMessageBox
    {
        readonly Exception exception;

        public ExceptionMessageBox(Exception exception)
        {
            this.exception = exception;
        }

        /// <summary>One line per exception, outermost first.</summary>
        public DialogResult Show(IWin32Window owner)
        {
            var lines = new List<string>();
            for (var ex = exception; ex != null; ex = ex.InnerException) {
                lines.Add(ex.Message);
            }
            return System.Windows.Forms.MessageBox.Show(owner, string.Join(Environment.NewLine, lines), "MergeXL", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
