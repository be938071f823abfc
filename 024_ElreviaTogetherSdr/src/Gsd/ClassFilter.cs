using System.Collections.Generic;
using System.Data;
using Elrevia.SCI;

namespace Elrevia.Together.Sdr.Gsd {
    /// <summary>
    /// The classes chosen in the generation expert: which ones get a lifeline ("Show"), and which
    /// ones also show the calls made inside their operations ("ShowImplementation"). It reads the
    /// expert's rows when asked, so it holds the choices made after it was handed out.
    /// </summary>
    internal class ClassFilter {
        private Dictionary<SciClass, DataRow> myRows = new Dictionary<SciClass, DataRow>();

        internal void add(SciClass clazz, DataRow row) {
            myRows[clazz] = row;
        }

        /// <summary>
        /// A class the expert did not list is shown.
        /// </summary>
        internal bool showClass(SciClass clazz) {
            return isSet(clazz, "Show");
        }

        internal bool showClassImplementation(SciClass clazz) {
            return isSet(clazz, "ShowImplementation");
        }

        private bool isSet(SciClass clazz, string column) {
            DataRow row;
            return !myRows.TryGetValue(clazz, out row) || true.Equals(row[column]);
        }
    }
}
