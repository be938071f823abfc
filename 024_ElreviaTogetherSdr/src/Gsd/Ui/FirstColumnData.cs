using System;
using Elrevia.SCI;

namespace Elrevia.Together.Sdr.Gsd.Ui {
    /// <summary>
    /// The first cell of a row of the expert's grid: a namespace, or a class within it.
    /// </summary>
    internal class FirstColumnData {
        internal readonly String theNameSpace;
        internal readonly SciClass Clazz;

        internal FirstColumnData(String nameSpace, SciClass clazz) {
            theNameSpace = nameSpace;
            Clazz = clazz;
        }

        internal bool IsNameSpace {
            get { return Clazz == null; }
        }

        /// <summary>
        /// A class with no source file comes from a compiled assembly.
        /// </summary>
        internal bool CompiledCode {
            get { return Clazz != null && Clazz.ContainingFile == null; }
        }

        public override String ToString() {
            return IsNameSpace ? theNameSpace : "    " + Clazz.Name;
        }
    }
}
