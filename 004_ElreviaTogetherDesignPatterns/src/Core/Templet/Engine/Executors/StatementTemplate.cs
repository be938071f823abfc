/*
 * Keeps an ordered key-to-string map in three parallel lists of keys, values and overwrite flags
 * that share one index. Entries can be read by position or by key.
 */
namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine.Executors
{
    internal class StatementTemplate
    {
        public void Add(string key, string val)
        {
            Add(key, val, false);
        }

        /// <summary>
        /// A null value removes the key's entry from all three lists together, which keeps the
        /// indexes aligned. Re-adding an existing key replaces its value but keeps its first
        /// overwrite flag.
        /// </summary>
        public void Add(string key, string val, bool canOverwrite)
        {
            // IndexOf compares keys with Equals, so string keys match by content.
            int iIdx = keys.IndexOf(key);
            if (val != null)
            {
                if (iIdx >= 0)
                {
                    vals[iIdx] = val;
                }
                else
                {
                    keys.Add(key);
                    vals.Add(val);
                    overwrite.Add(canOverwrite);
                }
            }
            else
            {
                if (iIdx >= 0)
                {
                    keys.RemoveAt(iIdx);
                    vals.RemoveAt(iIdx);
                    overwrite.RemoveAt(iIdx);
                }
            }
        }

        /// <summary>
        /// Throws if i is outside 0 to Count-1, as do GetValue(int) and CanOverwrite.
        /// </summary>
        public string GetKey(int i)
        {
            return keys[i] as string;
        }

        public string GetValue(int i)
        {
            return vals[i] as string;
        }

        public bool CanOverwrite(int i)
        {
            return (bool)overwrite[i];
        }

        /// <summary>
        /// Returns null for an unknown key, the same result as a removed one.
        /// </summary>
        public string GetValue(string key)
        {
            int iIdx = keys.IndexOf(key);
            if (iIdx >= 0)
            {
                return vals[iIdx] as string;
            }
            return null;
        }

        public int Count
        {
            get { return keys.Count; }
        }

        private System.Collections.ArrayList keys = new System.Collections.ArrayList();
        private System.Collections.ArrayList vals = new System.Collections.ArrayList();
        private System.Collections.ArrayList overwrite = new System.Collections.ArrayList();
    }
}
