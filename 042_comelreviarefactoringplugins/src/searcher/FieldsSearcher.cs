/*
 * Collects into a set the names of the fields visible from a class. It first takes every field of
 * the class and of each class that lexically contains it, then the fields of its ancestor classes
 * that pass an access filter. search drives the walk, fillFrom adds names through a predicate
 * object, and fillUsingHierarchy follows inheritance links recursively. All names go into one set
 * held by the instance, so repeated calls accumulate.
 */
using System.Collections;
using com.elrevia.refactoring.plugins.util;

using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.searcher {
    public class FieldsSearcher {
        /// <summary>
        /// The set is never cleared, so a second search on the same instance returns the union of
        /// both results; search hands back this same set object.
        /// </summary>
        private SupportClass.SetSupport fieldNames = new SupportClass.HashSetSupport();

        public virtual SupportClass.SetSupport search(SciClass cls) {
            // A null class adds nothing and skips the hierarchy walk, so the set comes back
            // unchanged.
            this.fillFrom(cls, true, new Always(this));

            if (cls != null) {
                this.fillUsingHierarchy(cls.Inheritances);
            }
            return fieldNames;
        }

        /// <summary>
        /// With recursive set, the outermost containing class is filled first, because the
        /// recursive call runs before the loop over this class's fields.
        /// </summary>
        private void fillFrom(SciClass cls, bool recursive, FieldPredicate predicate) {
            if (cls != null) {
                if (recursive) {
                    fillFrom(cls.ContainingClass, true, predicate);
                }

                foreach (SciField field in cls.Fields) {
                    if (predicate.isTrue(field)) {
                        fieldNames.Add(field.Name);
                    }
                }
            }
        }

        private class Inheritable : FieldPredicate {
            private FieldsSearcher enclosingInstance;

            public Inheritable(FieldsSearcher enclosingInstance) {
                InitBlock(enclosingInstance);
            }

            private void InitBlock(FieldsSearcher enclosingInstance) {
                this.enclosingInstance = enclosingInstance;
            }

            /// <summary>
            /// Accepts a field marked internal, protected, public or static; a field with none of
            /// these properties is left out.
            /// </summary>
            public virtual bool isTrue(SciField field) {
                return field.SciProperties[SciProperty.internalProperty] || field.SciProperties[SciProperty.protectedProperty] || field.SciProperties[SciProperty.publicProperty] || field.SciProperties[SciProperty.publicProperty] || field.SciProperties[SciProperty.staticProperty] || field.SciProperties[SciProperty.staticProperty];
            }
        }

        private void fillUsingHierarchy(IEnumerable inhs) {
            if (inhs != null) {
                foreach (SciInheritance inh in inhs) {
                    SciElement element = inh.ReferencedElement;

                    if (element is SciClass) {
                        SciClass cls = (SciClass) element;

                        // Ancestors are read without their containing classes, and only fields
                        // that Inheritable accepts are added.
                        this.fillFrom(cls, false, new Inheritable(this));

                        this.fillUsingHierarchy(cls.Inheritances);
                    }
                }
            }
        }

        private interface FieldPredicate {
            bool isTrue(SciField field);
        }

        private class Always : FieldPredicate {
            private FieldsSearcher enclosingInstance;

            public Always(FieldsSearcher enclosingInstance) {
                InitBlock(enclosingInstance);
            }

            private void InitBlock(FieldsSearcher enclosingInstance) {
                this.enclosingInstance = enclosingInstance;
            }

            public FieldsSearcher Enclosing_Instance {
                get {
                    return enclosingInstance;
                }
            }

            public virtual bool isTrue(SciField field) {
                return true;
            }
        }
    }
}
