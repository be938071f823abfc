/*
 * Stores parameters keyed by Id in a Hashtable and supplies the lookup, add, remove and clear
 * operations the abstract registry base works through. Ids are unique: adding one already present
 * is refused. The order of getCollection follows the hash table, not the order of insertion. Clone
 * copies each parameter, and Equals compares the underlying maps.
 */
namespace com.elrevia.sapient.internals.core
{
    using IParameter = com.elrevia.sapient.core.IParameter;
    using IParameterRegistry = com.elrevia.sapient.core.IParameterRegistry;
    using ICollection = System.Collections.ICollection;
    using Hashtable = System.Collections.Hashtable;
    using SupportClass = com.elrevia.sapient.util.SupportClass;

    public class ParameterRegistry : AbstractParameterRegestry
    {
        private Hashtable parameterMap;

        public ParameterRegistry()
        {
            this.parameterMap = new Hashtable();
        }

        protected internal override ICollection getCollection()
        {
            return parameterMap.Values;
        }

        protected internal override IParameter getParameter(string id)
        {
            // An unknown Id gives null, because the Hashtable indexer returns null for a missing
            // key instead of throwing.
            return (IParameter) parameterMap[id];
        }

        public override bool addParameter(IParameter entry)
        {
            // Refuses duplicates instead of overwriting, so the first parameter registered under
            // an Id stays.
            if (parameterMap[entry.Id] != null)
                return false;
            parameterMap[entry.Id] = entry;
            return true;
        }

        public override bool removeParameter(string id)
        {
            // Read before removing, because Hashtable.Remove reports nothing. An absent Id is a
            // no-op that returns false.
            object removed = parameterMap[id];
            parameterMap.Remove(id);
            return removed != null;
        }

        public override void clear()
        {
            parameterMap.Clear();
        }

        public override System.Object Clone()
        {
            ParameterRegistry the_clone = new ParameterRegistry();
            IParameter[] parameters = this.getParameters(true);
            for (int i = 0; i < parameters.Length; i++)
            {
                // Each parameter is cloned, so changing a value in the copy leaves this registry's
                // parameters untouched.
                the_clone.addParameter((IParameter)parameters[i].Clone());
            }
            return the_clone;
        }

        public override bool Equals(System.Object obj)
        {
            // Equal only to another ParameterRegistry whose maps compare equal through
            // SupportClass.EqualsSupport.
            return obj is ParameterRegistry && SupportClass.EqualsSupport.Equals(((ParameterRegistry)obj).parameterMap, parameterMap);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
