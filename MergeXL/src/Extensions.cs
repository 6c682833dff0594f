/*
 * Maps workbook, grouping and blueprint values to the image keys, labels and color indices the
 * WinForms views show, flattens tree node collections, and offers error dialogs plus a helper for
 * running code on a control's UI thread. The extension methods are pure lookups that keep no
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using MergeXLLib;

namespace MergeXL
{

   public static class Extensions 
    {
       /// <summary>
       /// Consolidated vertices get folder icons that vary by status and by whether the node is
       /// expanded; non-consolidated workbooks get a single spreadsheet icon, which is ignored by
       /// isExpanded.
       /// </summary>
       public static string ToImageKey(this MergeXLLib.UI.WorkbookStatus status, WorkbookVertex wbVertex, bool isExpanded = false)
       {
           string key = "";
           if (wbVertex.IsConsolidated)
           {
               switch (status)
               {
                   case MergeXLLib.UI.WorkbookStatus.Outdated:
                       // An outdated consolidated workbook with no sources gets the empty-folder
                       // icon whether or not it is expanded.
                       if (wbVertex.Sources.Any())
                       {
                           key = isExpanded ? "folder_outdated_open.png" : "folder_outdated_closed.png";
                       }
                       else
                       {
                           key = "folder_outdated_empty.png";
                       }
                       break;
                   case MergeXLLib.UI.WorkbookStatus.Updated:
                       key = isExpanded ? "folder_updated_open.png" : "folder_updated_closed.png";
                       break;
                   case MergeXLLib.UI.WorkbookStatus.Invalid:
                       key = isExpanded ? "folder_invalid_open.png" : "folder_invalid_closed.png";
                       break;
                   case MergeXLLib.UI.WorkbookStatus.Missing:
                       key = isExpanded ? "folder_missing_open.png" : "folder_missing_closed.png";
                       break;
               }
           }
           else
           {
               // Invalid, Missing and any other status all fall through to the invalid spreadsheet
               // icon here.
               switch (status)
               {
                   case MergeXLLib.UI.WorkbookStatus.Outdated:
                   case MergeXLLib.UI.WorkbookStatus.Updated:
                       key = "spreadsheet.png";
                       break;
                   default:
                       key = "spreadsheet_invalid.png";
                       break;
               }
           }
           return key;
       }

       /// <summary>
       /// A grouping not listed below keeps the empty label, so it yields either nothing or just ",
       /// Rotated".
       /// </summary>
       public static string ToString(this CrossSectionGrouping grouping, bool rotated)
       {
           string s = "";
           switch (grouping)
           {
               case CrossSectionGrouping.AccountFile:
                   s = "Rows (By File)";
                   break;
               case CrossSectionGrouping.AccountRow:
                   s = "Rows (By Row)";
                   break;
               case CrossSectionGrouping.PeriodColumn:
                   s = "Columns (By Column)";
                   break;
               case CrossSectionGrouping.PeriodFile:
                   s = "Columns (By File)";
                   break;
           }
           if (rotated)
           {
               // For example AccountFile rotated gives "Rows (By File), Rotated".
               s = String.Format("{0}, Rotated", s);
           }
           return s;
       }

       /// <summary>
       /// Walks depth-first in pre-order, yielding each node before its descendants and producing
       /// nodes lazily as the caller enumerates; roots A (child B) and C give A, B, C.
       /// </summary>
       public static IEnumerable<TreeNode> GetAllNodes(this TreeNodeCollection nodes)
       {
           foreach (TreeNode node in nodes)
           {
               yield return node;
               foreach (var item in node.Nodes.GetAllNodes())
                   yield return item;
           }
       }

       /// <summary>
       /// Any region type not listed below returns index 0.
       /// </summary>
       public static int ToColorIndex(this BlueprintCell regionType)
       {
           int index = 0;
           switch (regionType)
           {
               case BlueprintCell.Data:
                   index = 35;
                   break;
               case BlueprintCell.RowName:
                   index = 7;
                   break;
               case BlueprintCell.ColumnName:
                   index = 34;
                   break;
               case BlueprintCell.Local:
                   index = 38;
                   break;
           }
           return index;
       }
    }

    public static class ViewUtility
    {
        /// <summary>
        /// The message is built with String.Format, so args must cover every placeholder in format,
        /// or a FormatException is thrown before any dialog appears.
        /// </summary>
        public static void DisplayError(IWin32Window owner, string format, params object[] args)
        {
            MessageBox.Show(owner, 
                String.Format(format, args),
                MergeXLLib.Application.AppName, 
                MessageBoxButtons.OK, 
                MessageBoxIcon.Hand);
        }

        public static void DisplayError(IWin32Window owner, Exception ex)
        {
            // Exceptions go to an ExceptionMessageBox rather than a plain MessageBox.
            new Microsoft.SqlServer.MessageBox.ExceptionMessageBox(ex).Show(owner);
        }

        public static void InvokeOnThread(Control control, Action action)
        {
            // Invoke blocks the calling thread until the action has run on the control's thread;
            // on that thread already, the action runs directly.
            if (control.InvokeRequired)
            {
                control.Invoke(action);
            }
            else
            {
                action();
            }
        }
    }

}
