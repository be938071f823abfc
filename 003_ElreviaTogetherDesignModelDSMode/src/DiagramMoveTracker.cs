/*
 * Detects moved diagrams by pairing deletions and additions recorded under the same uid. init must
 * be called first: before it, and after clear, recording is ignored and movedDiagrams returns
 * null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Elrevia.Together.DesignModel.DSModel.Impl {
    internal class DiagramMoveTracker {

        internal struct MoveRecord {
            public String oldFilePath;
            public String newFilePath;
            public String uid;

            internal MoveRecord(String oldpath, String newpath, String uid) {
                this.oldFilePath = oldpath;
                this.newFilePath = newpath;
                this.uid = uid;
            }
        }

        /// <summary>
        /// Both tables map diagram uid to file path; a later record for the same uid replaces the
        /// earlier path.
        /// </summary>
        private Hashtable myDeletedDiagrams;
        private Hashtable myAddedDiagrams;

        public DiagramMoveTracker() {
        }

        public void init() {
            myDeletedDiagrams = new Hashtable();
            myAddedDiagrams = new Hashtable();
        }

        public void clear() {
            myDeletedDiagrams = null;
            myAddedDiagrams = null;
        }

        public void recordDeletedDiagram(String uid, String fileName) {
            if (myDeletedDiagrams != null)
                myDeletedDiagrams[uid] = fileName;
        }

        public void recordAddedDiagram(String uid, String fileName) {
            if (myAddedDiagrams != null)
                myAddedDiagrams[uid] = fileName;
        }

        /// <summary>
        /// Yields one MoveRecord per uid present in both tables with non-null paths, e.g. deleted
        /// {d1: old/a} and added {d1: new/a} give (old/a, new/a, d1); uids seen on one side only
        /// are ignored.
        /// </summary>
        public ICollection<MoveRecord> movedDiagrams() {
            if (myDeletedDiagrams == null || myAddedDiagrams == null)
                return null;

            ICollection deletedKeys = myDeletedDiagrams.Keys;
            ICollection addedKeys = myAddedDiagrams.Keys;
            ICollection<MoveRecord> result = new List<MoveRecord>();

            foreach (string key in deletedKeys) {
                String newPath = (String)myAddedDiagrams[key];
                String oldPath = null;
                if (newPath != null) {
                    oldPath = (String)myDeletedDiagrams[key];
                }
                if (newPath != null && oldPath != null) {
                    MoveRecord rec = new MoveRecord(oldPath, newPath, key);
                    result.Add(rec);
                }
            }
            return result;
        }

    }
}
