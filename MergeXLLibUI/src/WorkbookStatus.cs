/*
 * Names the four status values a workbook can have.
 */
namespace MergeXLLib.UI
{
    public enum WorkbookStatus
    {
        Updated,
        Outdated,
        Invalid,
        Missing
    }
}
