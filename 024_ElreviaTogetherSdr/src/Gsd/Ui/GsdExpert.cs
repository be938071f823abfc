using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.SCI;
using Elrevia.Together.Sdr.Utils;

namespace Elrevia.Together.Sdr.Gsd.Ui {
    /// <summary>
    /// Lists the classes the traced operation reaches, grouped by namespace, and lets the user
    /// choose which get a lifeline ("Show") and which show their own calls ("ShowImplementation").
    /// </summary>
    internal class GsdExpert : Form {
        private DataTable myTable = new DataTable("Classes");
        private GSDataGrid myGrid = new GSDataGrid();
        private ClassFilter myFilter = new ClassFilter();

        internal GsdExpert(ICollection<SciClass> classes, SdrOptions options) {
            myTable.Columns.Add("Name", typeof(FirstColumnData));
            myTable.Columns.Add("Show", typeof(bool));
            myTable.Columns.Add("ShowImplementation", typeof(bool));

            SortedDictionary<String, List<SciClass>> byNamespace = new SortedDictionary<String, List<SciClass>>();
            foreach (SciClass clazz in classes) {
                String ns = clazz.ContainingNamespace != null ? clazz.ContainingNamespace.Name : "";
                if (!byNamespace.ContainsKey(ns))
                    byNamespace[ns] = new List<SciClass>();
                byNamespace[ns].Add(clazz);
            }
            foreach (KeyValuePair<String, List<SciClass>> entry in byNamespace) {
                myTable.Rows.Add(new FirstColumnData(entry.Key, null), true, true);
                foreach (SciClass clazz in entry.Value) {
                    FirstColumnData data = new FirstColumnData(entry.Key, clazz);
                    myFilter.add(clazz, myTable.Rows.Add(data, true, !data.CompiledCode));
                }
            }

            Text = ResourceGate.loadString("$gsdExpertTitle", "Generate Sequence Diagram");
            ClientSize = new Size(460, 340);
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            DataView view = new DataView(myTable);
            view.AllowNew = false;
            view.AllowDelete = false;
            myGrid.SetBounds(8, 8, 444, 290);
            myGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            myGrid.CaptionVisible = false;
            myGrid.DataSource = view;
            DataGridTableStyle style = new DataGridTableStyle();
            style.MappingName = myTable.TableName;
            DataGridTextBoxColumn name = new DataGridTextBoxColumn();
            name.MappingName = "Name";
            name.HeaderText = ResourceGate.loadString("$gsdExpertClass", "Class");
            name.ReadOnly = true;
            name.Width = 240;
            style.GridColumnStyles.Add(name);
            CheckedColumn show = new CheckedColumn("Show");
            show.MappingName = "Show";
            show.HeaderText = ResourceGate.loadString("$gsdExpertShow", "Show");
            show.Width = 70;
            style.GridColumnStyles.Add(show);
            CheckedColumn impl = new CheckedColumn("ShowImplementation");
            impl.MappingName = "ShowImplementation";
            impl.HeaderText = ResourceGate.loadString("$gsdExpertShowImplementation", "Source code");
            impl.Width = 90;
            style.GridColumnStyles.Add(impl);
            myGrid.TableStyles.Add(style);

            Button ok = new Button();
            ok.Text = ResourceGate.loadString("$ok", "OK");
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(292, 308, 75, 23);
            ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            Button cancel = new Button();
            cancel.Text = ResourceGate.loadString("$cancel", "Cancel");
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(376, 308, 75, 23);
            cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            Controls.AddRange(new Control[] { myGrid, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        internal ClassFilter Filter {
            get { return myFilter; }
        }
    }
}
