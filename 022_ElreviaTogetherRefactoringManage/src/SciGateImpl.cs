/*
 * Implements the refactoring engine's SciGate on top of the SCI project model: namespace lookup,
 * moving classes, and creating namespaces and classes. Init installs one instance into
 * SciGateAccess.Gate, and the private constructor makes Init the only way to create it. Most
 * methods forward directly to SciProject, SciClass or SciNamespace members, while createNamespace
 * and createSpecialClass build their results step by step.
 */
using System.Text;

using Elrevia.SCI;

using com.elrevia.refactoring.api;
using com.elrevia.refactoring.gate;

namespace Elrevia.Together.Refactoring.Manager {

    internal class SciGateImpl : SciGate {
        private SciGateImpl() {
        }

        internal static void Init() {
            SciGateAccess.Gate = new SciGateImpl();
        }

        public SciNamespace getRootNamespace(SciProject project) {
            return project.RootNamespace;
        }
        
        public SciNamespace findNamespace(SciProject project, string qualifiedName) {
            return project.FindNamespace(qualifiedName);
        }

        public SciNamespace getContainingNamespace(SciClass cls) {
            return cls.ContainingNamespace;
        }

        /// <summary>
        /// Returns null when either argument is null or CanMoveTo refuses; otherwise returns the
        /// MoveTo result cast to SciClass. The arguments (to, null, false) match canMoveClass, so
        /// the two agree on what can move.
        /// </summary>
        public SciClass moveClass(SciClass cls, SciNamespace destination) {

            SciClass cl = cls;
            SciNamespace to = destination;

            if (cl != null && to != null) {
                if(cl.CanMoveTo(to, null, false)) {
                    return (SciClass)cl.MoveTo(to, null, false);
                }
            }
            return null;
        }

        /// <summary>
        /// Applies the same null checks and CanMoveTo call as moveClass, without moving anything.
        /// </summary>
        public bool canMoveClass(SciClass cls, SciNamespace destination) {
            SciClass cl = cls;
            SciNamespace to = destination;

            if (cl != null && to != null) {
                if (cl.CanMoveTo(to, null, false)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks the qualified name one segment at a time. For "A.B.C" it looks up "A", then "A.B",
        /// then "A.B.C"; each missing level is pasted into the previous one and named by its
        /// segment. The deepest namespace is returned, or null as soon as a paste fails, in which
        /// case levels already created stay in place.
        /// </summary>
        public SciNamespace createNamespace(SciProject project, string qualifiedName) {
            string[] names = qualifiedName.Split('.');
            if(names.Length == 0) {
                return null;
            }

            StringBuilder fullName = new StringBuilder();
            SciNamespace parentNamespace = project.RootNamespace;

            foreach(string name in names) {
                if(fullName.Length > 0) {
                    fullName.Append('.');
                }
                fullName.Append(name);
                SciNamespace element = project.FindNamespace(fullName.ToString());
                if(element == null) {
                    element = project.GetFactory().NewNamesapce();
                    // Paste returns the element as placed in the parent, and later levels nest
                    // under that returned instance.
                    element = (SciNamespace) parentNamespace.Paste(element, null, false);
                    if(element == null) {
                        return null;
                    }
                    // Only the short segment is set as the name, because the parent already
                    // supplies the qualified prefix.
                    element.Name = name;
                    parentNamespace = element;
                }
                else {
                    parentNamespace = element;
                }
            }
            return parentNamespace;
        }

        public SciClass createClass(SciProject project, bool isInterface) {
            // The flag chooses between the INTERFACE and CLASS element kinds.
            return project.GetFactory().NewClass(isInterface ? SciElementKind.INTERFACE : SciElementKind.CLASS);
        }

        /// <summary>
        /// Builds a source snippet for the generic factory. With refName "TFoo", B_CLASS gives
        /// "\ntype Class1 = class of TFoo;\n" and B_HELPER gives a class helper for TFoo. Any other
        /// property leaves the text empty.
        /// </summary>
        public SciClass createSpecialClass(SciProject project, string refName, SciProperty property) {
            StringBuilder textBuilder = new StringBuilder();
            if(property == SciProperty.B_CLASS) {
                textBuilder.Append("\ntype Class1 = class of ");
                textBuilder.Append(refName);
                textBuilder.Append(";\n");
            } else if(property == SciProperty.B_HELPER) {
                textBuilder.Append("\ntype Class1 = class helper for ");
                textBuilder.Append(refName);
                textBuilder.Append("\nend;");
            }
            return project.GetGenericFactory().NewClass(textBuilder.ToString());
        }
    }
}
