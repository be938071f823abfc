/*
 * Decides which search options are enabled from the kinds of elements being searched for. Each
 * check scans parameters.Elements in order and returns at the first deciding element, so with no
 * elements every scan gives false. IsUsagesEnabled is always true.
 */
using com.elrevia.refactoring.service.sfu;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.sfu
{
    class SfuParametersHelperImpl: SfuParametersHelper
    {
        private SfuParameters parameters;
        /// <summary>
        /// Kinds for which imports can be searched: files and namespaces.
        /// </summary>
        private SciElementKind[] importTargets = {SciElementKind.FILE, SciElementKind.NAMESPACE};

        internal SfuParametersHelperImpl(SfuParameters parameters)
        {
            this.parameters = parameters;
        }

		public virtual bool IsUsagesEnabled()
		{
            return true;
        }

		public virtual bool IsMembersEnabled()
		{
            return areThereElementsOfKinds(new SciElementKind[]{SciElementKind.CLASS, SciElementKind.INTERFACE, SciElementKind.ENUM, SciElementKind.STRUCT, SciElementKind.FILE});
		}

		public virtual bool IsDerivedEnabled()
		{
            return areThereElementsOfKinds(new SciElementKind[]{SciElementKind.CLASS, SciElementKind.INTERFACE, SciElementKind.NAMESPACE});
		}

		public virtual bool IsFullInheritanceEnabled()
		{
            bool containsNamespaces = areThereElementsOfKind(SciElementKind.NAMESPACE);
            // Requires the derived option to be on; any namespace among the elements disables it.
            return parameters.getOptionDerived() && !containsNamespaces;
		}

		public virtual bool IsOverridingEnabled()
		{
            // Only the first field, method, property or event decides, and elements of other kinds
            // are skipped. For a class followed by a method of a struct, the class is skipped and
            // the method gives false.
            foreach (SciElement el in parameters.Elements)
            {
                switch (el.Kind)
                {
                    case SciElementKind.FIELD:
                    case SciElementKind.METHOD:
                    case SciElementKind.PROPERTY:
                    case SciElementKind.EVENT:
                        if (el is SciMember)
                        {
                            if (((SciMember)el).ContainingClass == null ||
                                ((SciMember)el).ContainingClass.Kind == SciElementKind.STRUCT)
                                return false;
                        }
                        return true;
                    default:
                        break;
                }
            }
            return false;
		}

		public virtual bool IsImplementingEnabled()
		{
            // Order matters here. An interface, or a member of an interface, gives true. A member
            // with no containing class gives false. Members of other classes are passed over.
            foreach (SciElement el in parameters.Elements)
            {
                SciElementKind ek = el.Kind;
                if (ek == SciElementKind.INTERFACE)
                    return true;
                if (el is SciMember)
                {
                    if (((SciMember)el).ContainingClass == null)
                        return false;
                    if (((SciMember)el).ContainingClass.Kind == SciElementKind.INTERFACE)
                        return true;
                }
            }
            return false;
		}

		public virtual bool IsImportsEnabled()
		{
            return areThereElementsOfKinds(importTargets);
		}

		public virtual bool IsSkipSelfEnabled()
		{
            foreach (SciElement el in parameters.Elements)
            {
                // Enabled as soon as one element is not a variable.
                if (!(el is SciVariable))
                    return true;
            }
            return false;
		}

        private bool areThereElementsOfKind(SciElementKind kind)
        {
            foreach (SciElement el in parameters.Elements)
            {
                if (el.Kind == kind)
                    return true;
            }
            return false;
        }

        private bool areThereElementsOfKinds(SciElementKind[] kinds)
        {
            foreach (SciElement el in parameters.Elements)
            {
                SciElementKind kind = el.Kind;
                for (int i = 0; i < kinds.Length; i++)
                {
                    if (kind == kinds[i])
                        return true;
                }
            }
            return false;
        }
    }
}
