/*
 * Edits the cell-type blueprints of template sheets and keeps the view's colours and
 * designated-sheet markers in step. Setters find a sheet's blueprint in Cube.App.Blueprints by
 * name, add one when it is absent, write the types, recolour the view and set Cube.IsAppDirty. The
 * name-map setters and paste all funnel into SetCells. Copy fills a private buffer that paste
 * later writes back, and shift moves types inside one blueprint before redrawing all of its
 * colours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NLog;

namespace MergeXLLib.UI
{
    public class BlueprintWindow : IBlueprintWindow
    {
        private Logger logger = LogManager.GetCurrentClassLogger();

        private IBlueprintWindowView view = null;  // view component

        /// <summary>
        /// Stays empty until CopyCells runs, so a paste before any copy writes no cells but still
        /// creates the sheet's blueprint and marks the app dirty.
        /// </summary>
        private IEnumerable<Cell> copiedCells = Enumerable.Empty<Cell>();  // cells held for pasting

        // Constructor
        public BlueprintWindow(IBlueprintWindowView view)
        {
            this.view = view;
        }

        // Interface IBlueprintWindow

        public void LoadBlueprints()
        {
            logger.Trace("LoadBlueprints");

            // Load the template workbook
            view.LoadWorkbook(Cube.App.TemplateWorkbookPath.ToCanonicalPath());

            foreach( var bp in Cube.App.Blueprints )
            {
                // Set color by blueprint cell constant
                view.SelectSheet(bp.Name);
                // ColorCells is given no sheet name here, so the blueprint's sheet is selected
                // just before it.
                view.ColorCells(bp.Cells());
                view.SetSheetDesignated(bp.Name, true);
            }
        }

        public void SetCells(string sheetName, IEnumerable<Cell> cells, BlueprintCell? cellType = null)
        {
            logger.Trace("SetCells");

            var bp = AddOrGetBlueprint(sheetName);
            if( bp == null )
                return;  // w-t-f?

            // With a type given, every cell gets that type and the cells' own Type values are
            // ignored. Without one, each cell keeps its own Type, which is how pasted cells
            // restore their copied types.
            if( cellType.HasValue )
            {
                foreach( var c in cells )
                    bp[c.Column, c.Row] = cellType.Value;
            }
            else
            {
                foreach( var c in cells )
                    bp[c.Column, c.Row] = c.Type;
            }

            view.ColorCells(cells, cellType);

            // The designated flag follows whether bp.Cells() yields anything after the update.
            view.SetSheetDesignated(sheetName, bp.Cells().Any());

            Cube.IsAppDirty = true;
        }

        public void SetRowName(string sheetName, int column, IDictionary<int, string> rowNameMap)
        {
            logger.Trace("SetRowName");

            var bp = AddOrGetBlueprint(sheetName);
            if( bp == null )
                return;  // w-t-f?

            bp.RowNameMap = rowNameMap;

            // Only rows in the map that don't already hold a RowName cell, in any column, get a
            // new one. For example, keys {2,3,5} with a RowName cell in row 3 add cells at
            // (column,2) and (column,5). Existing RowName cells are left as they are.
            var rows = rowNameMap.Keys.Except(
                bp.Cells(BlueprintCell.RowName).Select(c => c.Row)
                );
            SetCells(sheetName, rows.Select(row => new Cell(column, row, BlueprintCell.RowName)).ToArray(), BlueprintCell.RowName);
        }

        public void SetColumnName(string sheetName, int row, IDictionary<int, string> columnNameMap)
        {
            logger.Trace("SetColumnName");

            var bp = AddOrGetBlueprint(sheetName);
            if( bp == null )
                return;  // w-t-f?

            bp.ColumnNameMap = columnNameMap;

            // Works the same way as SetRowName with the axes swapped: columns that already hold a
            // ColumnName cell in any row are skipped.
            var columns = columnNameMap.Keys.Except(
                bp.Cells(BlueprintCell.ColumnName).Select(c => c.Column)
                );
            SetCells(sheetName, columns.Select(column => new Cell(column, row, BlueprintCell.ColumnName)).ToArray(), BlueprintCell.ColumnName);
        }

        public void CopyCells(string sheetName, IEnumerable<Cell> cells)
        {
            logger.Trace("CopyCells");

            var blueprint = Cube.App.Blueprints.FirstOrDefault( bp => bp.Name == sheetName );
            if( blueprint == null )
                return;

            // Types are read now and materialised with ToArray, so later edits to the blueprint
            // don't change what gets pasted. Clear cells are dropped.
            copiedCells = cells
                .Select(c => new Cell(c.Column, c.Row, blueprint[c.Column, c.Row]))
                .Where(c => c.Type != BlueprintCell.Clear)
                .ToArray();
        }

        public void PasteCells(string sheetName)
        {
            logger.Trace("PasteCells");

            // Cells keep their copied column and row, so they land at the same positions on the
            // target sheet.
            SetCells(sheetName, copiedCells);
        }

        /// <summary>
        /// Returns Clear when nothing is marked or the sheet has no blueprint, the shared type when
        /// all marked cells agree, and null when they are mixed.
        /// </summary>
        public BlueprintCell? GetCellTypes(string sheetName, IEnumerable<Cell> cells)
        {
            logger.Trace("GetCellTypes");

            var blueprint = Cube.App.Blueprints.FirstOrDefault( bp => bp.Name == sheetName );
            if( blueprint == null )
                return BlueprintCell.Clear;

            BlueprintCell? result = BlueprintCell.Clear;
            foreach( var cell in cells )
            {
                var bpc = blueprint[cell.Column, cell.Row];
                if(bpc == BlueprintCell.Clear)
                    continue;  // skip empty cells

                if( result.Value == BlueprintCell.Clear )
                    result = bpc;
                else if( bpc != result.Value )
                    return null;  // result cannot be morphed into a single type
            }

            return result;
        }

        public void ShiftCells(string sheetName, IEnumerable<Cell> cells, int horizontalShift, int verticalShift)
        {
            logger.Trace("ShiftCells");

            // Shift the blueprint cell types
            var blueprint = Cube.App.Blueprints.FirstOrDefault( bp => bp.Name == sheetName );
            if( blueprint == null )
                return;  // w-t-f?

            // Two passes are needed because clearing and writing in one loop would let a later
            // cell's clear erase a type just moved onto it, as when shifting columns 1 and 2 right
            // by one. The Cell objects passed in are changed in place, and cells must yield the
            // same objects on both passes.
            foreach( var bc in cells )
            {
                bc.Type = blueprint[bc.Column, bc.Row];  // capture type
                blueprint[bc.Column, bc.Row] = BlueprintCell.Clear;  // clear cell
                bc.Column += horizontalShift;  // move column
                bc.Row += verticalShift;  // move row
            }
            foreach( var bc in cells )
            {
                // Cells moved above row 0 or left of column 0 are dropped.
                if( bc.Column >= 0 && bc.Row >= 0 )
                    blueprint[bc.Column, bc.Row] = bc.Type;  // set new position
            }

            Cube.IsAppDirty = true;

            // Clear the colors on the blueprint
            view.ClearColors(sheetName);
            view.ColorCells(blueprint.Cells());
        }

        // Private methods

        // Get the existing blueprint, or add a new one
        private Blueprint AddOrGetBlueprint(string name)
        {
            var blueprint = Cube.App.Blueprints.FirstOrDefault(bp => bp.Name == name);
            if( blueprint == null )
            {
                blueprint = new Blueprint(name);
                // The collection is replaced by a new array with the blueprint appended, not
                // modified in place.
                Cube.App.Blueprints = Cube.App.Blueprints.Concat(new[] { blueprint }).ToArray();
            }

            return blueprint;
        }
    }
}
