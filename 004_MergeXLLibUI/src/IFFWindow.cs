using System;

namespace MergeXLLib.UI
{
    /// <summary>
    /// Presenter of the input-from-file window.
    /// </summary>
    public class IFFWindow : IIFFWindow
    {
        private IIFFWindowView view;

        public IFFWindow(IIFFWindowView view) { this.view = view; }

        public void RunIFF(IFFBeforeInputAction beforeAction) { throw new NotImplementedException(); }
        public void CancelIFF() { throw new NotImplementedException(); }
        public void SelectSheet(out int numMappedRows, out int numDataRows, string sheetName = null) { throw new NotImplementedException(); }
        public bool SetInputPath(string filePath, out int numDataColumns) { throw new NotImplementedException(); }
        public void EditColumnMap() { throw new NotImplementedException(); }
        public void EditRowMap() { throw new NotImplementedException(); }
    }
}
