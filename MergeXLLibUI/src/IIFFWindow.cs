namespace MergeXLLib.UI
{
  public interface IIFFWindow
  {
    /// <summary>
    /// The caller supplies the action to run before input.
    /// </summary>
    void RunIFF(IFFBeforeInputAction beforeAction);
    void CancelIFF();

    /// <summary>
    /// Select a new sheet to be the subject of IFF blueprints and input.
    /// </summary>
    /// <param name="numMappedRows"> Number of row headers that were mapped to blueprint. </param>
    /// <param name="numDataRows"> Number of row headers having data in them, even if not mapped. </param>
    /// <param name="sheetName"> [optional] Name of the sheet to select. </param>
    void SelectSheet(out int numMappedRows, out int numDataRows, string sheetName = null);

    /// <summary>
    /// The out count is always assigned on a normal return, even when false is returned.
    /// </summary>
    bool SetInputPath(string filePath, out int numDataColumns);
    void EditColumnMap();
    void EditRowMap();
  }
}
