using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

namespace Elrevia.Together.Sdr.Gsd.Ui {
    /// <summary>
    /// Specialized check box column
    /// It prohibits "Source code" checkbox from been set,
    /// if the method is not a source code method.
    /// </summary>
    internal class CheckedColumn : DataGridBoolColumn {
        /// <summary>
        /// The data column this instance toggles. It is compared by name against
        /// "ShowImplementation".
        /// </summary>
        private String myColName;
        private DataView dv;

        internal CheckedColumn(String cName) {
            myColName = cName;
        }

        /// <summary>
        /// A namespace row toggles all its member rows. A member row recomputes its namespace row
        /// as true, false, or DBNull when the members are mixed.
        /// </summary>
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible) {
            // Edits only visible cells, and only while the mouse is pressed, so keyboard or
            // programmatic entry never toggles the value.
            if(!cellIsVisible || !((GSDataGrid)this.DataGridTableStyle.DataGrid).WhileMouseDown) {
                return;
            }
            Object cellValue = GetColumnValueAtRow(source, rowNum);
            // A DBNull value reads as false, so clicking a mixed namespace row turns all its
            // members on.
            bool val = (cellValue is bool) ? (bool)cellValue : false;

            DataRowView myRowView = dv[rowNum];
            FirstColumnData fData = (FirstColumnData)myRowView["Name"];
            DataTable myDataTable = dv.Table;
            // Compiled code rows cannot be toggled in the implementation column.
            if(!canBeShown(rowNum)) {
                return;
            }
            dv[rowNum][myColName] = !val;
            base.Invalidate();

            // now it is turn to change related rows

            // if it is a namespace - just change all its children
            if(fData.IsNameSpace) {
                foreach(DataRow tmpRow in myDataTable.Rows) {
                    FirstColumnData tmpData = (FirstColumnData)tmpRow["Name"];
                    // Only member rows of the same namespace are changed. The namespace row was
                    // already set above.
                    if(fData.theNameSpace == tmpData.theNameSpace && !tmpData.IsNameSpace) {
                        tmpRow[myColName] = !val;
                    }
                }
            } else { // this is a member - its parent's state depends on its siblings
                FirstColumnData nameSpace = null;
                bool oneIsOn = false;
                bool oneIsOff = false;
                foreach(DataRow tmpRow in myDataTable.Rows) {
                    FirstColumnData tmpData = (FirstColumnData)tmpRow["Name"];
                    if(fData.theNameSpace == tmpData.theNameSpace) {
                        if(tmpData.IsNameSpace) {
                            nameSpace = tmpData;
                        } else {
                            // The cast assumes member rows hold a bool, never DBNull, in this
                            // column.
                            oneIsOn = oneIsOn || (bool)tmpRow[myColName];
                            oneIsOff = oneIsOff || !((bool)tmpRow[myColName]);
                        }
                    }
                }
                // set on value for namespace row:
                if(nameSpace != null) {
                    foreach(DataRow tmpRow in myDataTable.Rows) {
                        FirstColumnData tmpData = (FirstColumnData)tmpRow["Name"];
                        if(fData.theNameSpace == tmpData.theNameSpace && tmpData.IsNameSpace) {
                            if(oneIsOn && oneIsOff) {
                                // DBNull marks the mixed state of the namespace checkbox.
                                tmpRow[myColName] = System.DBNull.Value;
                                break;
                            } else {
                                if(oneIsOn && !oneIsOff) {
                                    tmpRow[myColName] = true;
                                    break;
                                } else {
                                    if(!oneIsOn && oneIsOff) {
                                        tmpRow[myColName] = false;
                                        break;
                                    } else {
                                        // With no member rows both flags stay false, and the
                                        // namespace row is left unchanged.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private bool canBeShown(int rowNum) {
            DataRowView myRowView = dv[rowNum];
            FirstColumnData fData = (FirstColumnData)myRowView["Name"];
            // Compiled code has no implementation to show, so that cell is neither drawn nor
            // editable.
            if(fData.CompiledCode && "ShowImplementation".Equals(myColName)) {
                return false;
            }
            return true;
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight) {
            if(!canBeShown(rowNum)) {
                // Fills the cell with the background only, leaving it blank instead of showing a
                // checkbox.
                g.FillRectangle(backBrush, bounds);
                return;
            }
            if(bounds.Width > 0 && bounds.Height > 0) {
                base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
            }
        }

        protected override void SetDataGridInColumn(DataGrid dg) {
            // The DataView is cached here because Edit and canBeShown index it by row number. A
            // grid bound to anything else leaves it null, and so does no grid: Mono passes none
            // when the column joins a table style that is not in a grid yet.
            dv = dg?.DataSource as DataView;
            base.SetDataGridInColumn(dg);
        }
    }
}
