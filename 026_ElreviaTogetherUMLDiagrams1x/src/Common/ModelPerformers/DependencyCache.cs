using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
    /// <summary>
    /// Remembers, by element id, which elements show a property taken from another element, so
    /// that they can be refreshed when that element changes.
    /// </summary>
    public class DependencyCache
    {
        public static readonly DependencyCache Instance = new DependencyCache();

        private readonly Hashtable myDependants = new Hashtable();

        private DependencyCache()
        {
        }

        /// <summary>
        /// Records that the element with id <paramref name="dependantId"/> depends on the element
        /// with id <paramref name="id"/>; a repeated entry is kept once.
        /// </summary>
        public void Put(int id, int dependantId)
        {
            lock (myDependants)
            {
                ArrayList dependants = (ArrayList)myDependants[id];
                if (dependants == null)
                {
                    dependants = new ArrayList();
                    myDependants[id] = dependants;
                }
                if (!dependants.Contains(dependantId))
                {
                    dependants.Add(dependantId);
                }
            }
        }

        public void Remove(int id, int dependantId)
        {
            lock (myDependants)
            {
                ArrayList dependants = (ArrayList)myDependants[id];
                if (dependants == null)
                {
                    return;
                }
                dependants.Remove(dependantId);
                if (dependants.Count == 0)
                {
                    myDependants.Remove(id);
                }
            }
        }

        /// <summary>
        /// The ids of the elements that depend on the element with the given id, as they are now;
        /// the cache may change while they are enumerated.
        /// </summary>
        public IIdEnumerator Get(int id)
        {
            lock (myDependants)
            {
                ArrayList dependants = (ArrayList)myDependants[id];
                return new IdEnumerator(dependants == null ? new ArrayList() : new ArrayList(dependants));
            }
        }

        /// <summary>
        /// Forgets every element recorded as depending on the element with the given id.
        /// </summary>
        public void Remove(int id)
        {
            lock (myDependants)
            {
                myDependants.Remove(id);
            }
        }
    }
}
