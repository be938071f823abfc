namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Tracks the impact of invoking a <code>get</code> operation
    /// </summary>
    public class NanoDelta
    {
        private IList<NanoContainer> added = new List<NanoContainer>();
        private IList<NanoContainer> deleted = new List<NanoContainer>();
        private IList<NanoContainer> changed = new List<NanoContainer>();

        /// <summary>
        /// Retrieve the list of instances created
        /// </summary>
        public IEnumerable<NanoContainer> Added { get { return this.added; } }

        /// <summary>
        /// Retrieve the list of instances updated
        /// </summary>
        public IEnumerable<NanoContainer> Changed { get { return this.changed; } }

        /// <summary>
        /// Retrieve the list of instances destroyed
        /// </summary>
        public IEnumerable<NanoContainer> Deleted { get { return this.deleted; } }

        /// <summary>
        /// Each list holds an object at most once, even when one pass touches it repeatedly.
        /// </summary>
        internal void registerAdded(NanoContainer c)
        {
            if (!added.Contains(c))
                added.Add(c);
        }

        internal void registerChanged(NanoContainer c)
        {
            if (!changed.Contains(c))
                changed.Add(c);
        }

        internal void registerDeleted(NanoContainer c)
        {
            if (!deleted.Contains(c))
                deleted.Add(c);
        }
    }
}
