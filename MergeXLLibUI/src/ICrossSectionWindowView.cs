namespace MergeXLLib.UI
{
  /// <summary>
  /// Cross-section list, detail and calculation callbacks. Errors go through the inherited
  /// DisplayError overloads. BeginCalculate and EndCalculate bracket one calculation;
  /// ConfirmDelete, ConfirmContinue, GetNewDetails and UpdateDetails return false when the user
  /// cancels, and callers are expected to stop then.
  /// </summary>
  public interface ICrossSectionWindowView : IDisplayErrorView
  {
    /// <summary>
    /// Add a cross-section to a view's list panel.
    /// </summary>
    /// <param name="section"> Cross-section. </param>
    void AddToList(CrossSection section);

    /// <summary>
    /// Remove cross-section from the view's list.
    /// </summary>
    /// <param name="section"> Cross-section. </param>
    void RemoveFromList(CrossSection section);

    /// <summary>
    /// Refresh to the new cross-section name on the list (if it is on the list).
    /// </summary>
    void RefreshInList(CrossSection section);

    /// <summary>
    /// Setup this cross-section view with the given cross-section.
    /// </summary>
    /// <param name="section"> Cross-section window. </param>
    void SetupDisplay(CrossSection section = null);

    /// <summary>
    /// Confirm the deletion of a cross-section.
    /// </summary>
    /// <param name="section"> Cross-section. </param>
    /// <returns> True to continue, false to stop. </returns>
    bool ConfirmDelete(CrossSection section);

    /// <summary>
    /// Create a new cross-section by asking for various pieces of information
    /// about it.
    /// </summary>
    /// <param name="section"> Updated cross-section. </param>
    /// <returns> True if not cancelled, false if editing cancelled. </returns>
    bool GetNewDetails(out CrossSection section);

    /// <summary>
    /// Update the cross-section's properties.
    /// </summary>
    /// <param name="section"> Cross-section to be updated with given information. </param>
    /// <returns> True if not cancelled, false if editing cancelled. </returns>
    bool UpdateDetails(CrossSection section);

    /// <summary>
    /// Confirm that it is OK to continue.
    /// </summary>
    /// <param name="section"> Selected cross-section. </param>
    /// <returns> True indicates the user wants to continue, false to cancel. </returns>
    bool ConfirmContinue(CrossSection section);

    /// <summary>
    /// Begin the calculation of a cross-section.
    /// </summary>
    void BeginCalculate();

    /// <summary>
    /// End the calculation of a cross-section.
    /// </summary>
    void EndCalculate();

    /// <summary>
    /// Recreate the summary statistics for the cross-section in the summary
    /// text panel.
    /// </summary>
    /// <param name="section"> Cross-section. </param>
    void RefreshSummary(CrossSection section);
  }
}
