using System;
using System.Collections;

namespace Elrevia.Together.Actions
{
    /// <summary>
    /// Hastable with syntetic clone() functionality. Cloning any standard
    /// hashtable wouldn't deep clone the existing collections. 
    /// </summary>
    class Data : Hashtable
    {
        public Data()
        {
        }

        /// <summary>
        /// Hashtable.Clone is shallow; this copies each cloneable value by its own Clone so
        /// collections in a cloned context are separate objects.
        /// </summary>
        public override object Clone()
        {
            Data result = new Data();
            foreach (DictionaryEntry entry in this)
            {
                object val = entry.Value;
                if (val is ICloneable)
                {
                    val = ((ICloneable)val).Clone();
                }
                // Keys are cast to string, so a non-string key makes cloning throw.
                result[(string)entry.Key] = val;
            }

            return result;
        }
    }
}
