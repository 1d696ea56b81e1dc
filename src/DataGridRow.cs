/*
 * A row is a public, ordered list of cells. Clone builds a new row from each cell's Duplicate.
 * Clear disposes every cell that implements IDisposable and then empties the list. Dispose runs
 * Clear once and then sets the list to null.
 */
using System;
using System.Collections.Generic;

namespace EvreRex.DataGrid
{
    public class DataGridRow : IDisposable {

        public List<DataGridCell> CellsInRow = new List<DataGridCell>();

        public DataGridRow() {

        }

        public void Clear() {

            for (int i = 0; i < CellsInRow.Count; i++) {
                DataGridCell itemCell = CellsInRow[i];
                // Only cells that implement IDisposable, such as DataGridTextCell with its Font,
                // are disposed; other cells are simply dropped.
                if (itemCell is IDisposable)
                    (itemCell as IDisposable).Dispose();
            }
            CellsInRow.Clear();
        }

        internal DataGridRow Clone() {
            DataGridRow oNewRow = new DataGridRow();

            // iterate through all cells
            for (int j = 0; j < CellsInRow.Count; j++) {
                DataGridCell oNewCell = CellsInRow[j].Duplicate();
                oNewRow.CellsInRow.Add(oNewCell);
            }

            return oNewRow;
        }
        #region IDisposable Members

        private bool bDisposed;



        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool bDisposing) {
            //If you need thread safety, use a lock around these  
            //operations, as well as in your methods that use the resource. 
            if (!bDisposed) {
                if (bDisposing) {
                    //free managed resources
                    if (CellsInRow != null) {
                        Clear();
                        // From here on CellsInRow is null, so calling Clear or Clone after Dispose
                        // throws NullReferenceException.
                        CellsInRow = null;
                    }
                }
                bDisposed = true;
            }
        }

        ~DataGridRow() {
            // The finalizer passes false, so the cells are left to their own finalizers.
            Dispose(false);
        }


        #endregion
    }

}
