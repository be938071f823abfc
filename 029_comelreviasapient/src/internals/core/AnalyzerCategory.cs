using System;
using com.elrevia.sapient.core;

namespace com.elrevia.sapient.internals.core {
    /// <summary>
    /// Represents a category of analyzers. Categories nest.
    /// </summary>
    public sealed class AnalyzerCategory: IAnalyzerCategory, ICloneable {
        private String id;
        private String name;
        private IAnalyzerCategory category;
        private System.Collections.ArrayList analyzers;
        private System.Collections.ArrayList categories;

        /// <returns> The id of this analyzer category. </returns>
        public String Id {
            get {
                return id;
            }
        }

        /// <returns> The (display) name of this analyzer category. </returns>
        public String Name {
            get {
                return name;
            }
        }

        /// <returns> The child categories (if any) </returns>
        public IAnalyzerCategory[] Categories {
            get {
                // Copies into a new array each call, so changing the returned array leaves this
                // category's children as they are.
                return (IAnalyzerCategory[]) categories.ToArray(typeof(IAnalyzerCategory));
            }
        }

        /// <summary>
        /// Create a new analyzer category.
        /// </summary>
        /// <param name="id"> The id of the new category. </param>
        /// <param name="name"> The name of the new category. </param>
        /// <param name="category"> The parent category; may be <code>null</code>. </param>
        public AnalyzerCategory(String id, String name, IAnalyzerCategory category) {
            this.id = id;
            this.name = name;
            this.category = category;
            analyzers = new System.Collections.ArrayList();
            categories = new System.Collections.ArrayList();
        }

        /// <returns> The parent analyzer category (if this category is top-level then returns <code>null</code>). </returns>
        public IAnalyzerCategory getCategory() {
            return category;
        }

        /// <summary>
        /// Registers an analyzer to this category.
        /// </summary>
        /// <param name="entry"> The analyzer to register. </param>
        public void addDescriptor(IAnalyzerDescriptor entry) {
            ((AnalyzerDescriptor) entry).setCategory(this);
            // Nothing checks for duplicates, so the same descriptor can be added twice and will
            // then be returned twice.
            analyzers.Add(entry);
        }

        /// <summary>
        /// Adds a child category to this category.
        /// </summary>
        /// <param name="entry"> The category to add. </param>
        public void addCategory(IAnalyzerCategory entry) {
            ((AnalyzerCategory) entry).setCategory(this);
            categories.Add(entry);
        }

        /// <returns> All analyzers that belong to this category (but not its children). </returns>
        public IAnalyzerDescriptor[] getDescriptors() {
            return (IAnalyzerDescriptor[]) analyzers.ToArray(typeof(IAnalyzerDescriptor));
        }

        /// <summary>
        /// Returns the analyzers that are registered for the given language
        /// and platform. Does NOT include analyzers of child categories.
        /// </summary>
        /// <param name="language"> Language name </param>
        /// <param name="platformName"> Platform name </param>
        /// <returns> all matching analyzers </returns>
        public IAnalyzerDescriptor[] getDescriptors(String language, String platformName) {
            System.Collections.ArrayList result = new System.Collections.ArrayList();
            foreach (IAnalyzerDescriptor desc in analyzers) {
                // A descriptor with no "language" parameter matches every language; otherwise the
                // list parameter must report the language as true.
                IListParameter langParam = (IListParameter) desc.ParameterRegistry.getParameter("language", 5);
                if (langParam == null || langParam.getBooleanValue(language, false)) {
                    IStringParameter filterOutPlatform = (IStringParameter) desc.ParameterRegistry.getParameter("filter-out", 2);
                    if (filterOutPlatform != null) {
                        String filterOutValue = filterOutPlatform.getValue();
                        // This is a substring test, so a filter-out value of "winx64" also
                        // excludes platform "win". A null platform or null value never excludes.
                        if (platformName != null && filterOutValue != null && filterOutValue.IndexOf(platformName) >= 0) {
                            continue;
                        }
                    }
                    result.Add(desc);
                }
            }
            return (IAnalyzerDescriptor[]) result.ToArray(typeof(IAnalyzerDescriptor));
        }

        public override String ToString() {
            return "<AnalyzerCategory id=" + id + " name=" + name + " />";
        }

        public Object Clone() {
            // The parent reference is shared, not cloned; when this clone is added through
            // addCategory the parent is reset to the new owning category.
            AnalyzerCategory clone = new AnalyzerCategory(new System.Text.StringBuilder(id).ToString(), new System.Text.StringBuilder(name).ToString(), category);
            IAnalyzerDescriptor[] ds = getDescriptors();
            for (int i = 0; i < ds.Length; i++) {
                // Each descriptor clone gets its own parameter registry, so enabling or disabling
                // it does not affect the original tree.
                clone.addDescriptor((IAnalyzerDescriptor) ds[i].Clone());
            }
            IAnalyzerCategory[] cs = Categories;
            for (int i = 0; i < cs.Length; i++) {
                // The recursion walks the whole subtree, so the copy is deep at every level below
                // this category.
                clone.addCategory((AnalyzerCategory) cs[i].Clone());
            }
            return clone;
        }

        /// <summary>
        /// Just sets the category object. You need to add it to the appropriate
        /// AnalyzerCategory instance as well.
        /// </summary>
        private void setCategory(IAnalyzerCategory category) {
            this.category = category;
        }

        public override bool Equals(Object obj) {
            // Equality uses only the id, so two categories with the same id but different names,
            // parents or contents compare equal.
            if (obj is IAnalyzerCategory)
             return this.Id.Equals(((IAnalyzerCategory) obj).Id);
            else
                return false;
        }

        public override int GetHashCode() {
            // This must stay based on the id alone, to match Equals.
            return this.Id.GetHashCode();
        }
    }
}
