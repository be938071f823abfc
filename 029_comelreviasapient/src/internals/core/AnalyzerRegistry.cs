/*
 * Keeps analyzer categories and analyzer descriptors, each in both an id-keyed table for lookup
 * and a list that preserves insertion order for enumeration.
 */
namespace com.elrevia.sapient.internals.core {
    using com.elrevia.sapient.core;
    using com.elrevia.sapient.util;
    using System.Collections;

    public class AnalyzerRegistry : com.elrevia.sapient.core.IAnalyzerRegistry {
        public IAnalyzerCategory[] Categories {
            // Builds a new array on every read, so callers can change it without touching the
            // registry.
            get { return (IAnalyzerCategory[])categoryList.toArray(new IAnalyzerCategory[categoryList.size()]); }
        }

        public IAnalyzerDescriptor[] Descriptors {
            get { return (IAnalyzerDescriptor[])analyzerList.toArray(new IAnalyzerDescriptor[analyzerList.size()]); }
        }

        /// <summary>
        /// Lookup by id for getDescriptor; analyzerList keeps the same entries in the order they
        /// were added.
        /// </summary>
        private IDictionary analyzerMap = new Hashtable();

        private SafeArrayList analyzerList = new SafeArrayList();

        private IDictionary categoryMap = new Hashtable();

        private SafeArrayList categoryList = new SafeArrayList();

        /// <summary>
        /// A repeated id replaces the table entry, but the list keeps both entries, so Categories
        /// then returns the old and the new one.
        /// </summary>
        internal void addCategory(IAnalyzerCategory entry) {
            categoryMap[entry.Id] = entry;
            categoryList.add(entry);
        }

        /// <summary>
        /// Returns null for an unknown id, since the Hashtable indexer yields null for a missing
        /// key.
        /// </summary>
        public IAnalyzerCategory getCategory(System.String id) { return (IAnalyzerCategory)categoryMap[id]; }

        internal void addDescriptor(IAnalyzerDescriptor entry) {
            analyzerMap[entry.Id] = entry;
            analyzerList.add(entry);
        }

        public IAnalyzerDescriptor getDescriptor(System.String id) { return (IAnalyzerDescriptor)analyzerMap[id]; }
    }
}
