/*
 * Models a template parameter and its constraints, and derives from them whether it acts as a
 * reference-type parameter (Object), a value-type parameter (Struct), and whether it derives from
 * a given class or from another template parameter. The derivation checks recurse through the
 * declarations that constraints refer to. Each top-level call creates one shared set of visited
 * declarations that is passed down, so a cycle among constraints ends the walk instead of looping.
 */
namespace com.elrevia.sapient.internals.apt {
    using com.elrevia.sapient.apt;
    using com.elrevia.sapient.util;
    using System;
    using Elrevia.Together.InternalAPI.Util;

    public class AptTemplateParameterImpl : AptDeclarationImpl, com.elrevia.sapient.apt.AptTemplateParameter {
        /// <summary>
        /// Must not be null: Object, Struct and both derivation walks read its Length directly.
        /// </summary>
        private com.elrevia.sapient.apt.AptTemplateParameterConstraint[] constraints;

        public com.elrevia.sapient.apt.AptTemplateParameterConstraint[] Constraints {
            get { return constraints; }
        }

        /// <summary>
        /// True with no constraints. Otherwise every constraint of type
        /// AptTemplateParameterConstraintImpl must have the class or new kind; other constraint
        /// objects are skipped. Example: [new] gives true, [class, new] gives true, [struct] gives
        /// false.
        /// </summary>
        public bool Object {
            get {
                if (constraints.Length == 0) {
                    return true;
                } else {
                    for (int i = 0; i < constraints.Length; i++) {
                        AptTemplateParameterConstraint cns = constraints[i];
                        if (cns is AptTemplateParameterConstraintImpl) {
                            switch (((AptTemplateParameterConstraintImpl)cns).Kind) {
                            case AptObject_Fields.CLASS_CONSTRAINT:
                            case AptObject_Fields.NEW_CONSTRAINT:
                            break;
                            default:
                                return false;
                            }
                        }
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// False with no constraints; otherwise true only when every constraint of the Impl type
        /// has the struct or new kind. A lone new constraint therefore makes both Struct and Object
        /// true.
        /// </summary>
        public bool Struct {
            get {
                if (constraints.Length == 0) {
                    return false;
                } else {
                    for (int i = 0; i < constraints.Length; i++) {
                        AptTemplateParameterConstraint cns = constraints[i];
                        if (cns is AptTemplateParameterConstraintImpl) {
                            switch (((AptTemplateParameterConstraintImpl)cns).Kind) {
                            case AptObject_Fields.STRUCT_CONSTRAINT:
                            case AptObject_Fields.NEW_CONSTRAINT:
                            break;
                            default:
                                return false;
                            }
                        }
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Starts the declaration with an empty attribute array and 0 for the last base argument.
        /// </summary>
        public AptTemplateParameterImpl(int kind, System.Object ast, com.elrevia.sapient.apt.AptTemplateParameterConstraint[] constraints) : base(kind, ast, new com.elrevia.sapient.apt.AptAttribute[0], 0) { this.constraints = constraints; }

        /// <summary>
        /// A fresh visited set per call, so separate queries do not affect each other.
        /// </summary>
        public bool isDerivedFrom(com.elrevia.sapient.apt.AptClass cls) {
            Hashset antiLoop = new Hashset();
            return isDerivedFrom1(cls, antiLoop);
        }

        /// <summary>
        /// When cls reports Object, this parameter's own constraint kinds decide first: Object
        /// gives true and Struct gives false. If neither holds, the walk continues through the
        /// constraints. Each class or template-parameter declaration they refer to is checked at
        /// most once, class declarations through AptClassImpl.isDerivedFrom1 with the same set. The
        /// first true ends the loop, and the result is false when nothing matches.
        /// </summary>
        private bool isDerivedFrom1(com.elrevia.sapient.apt.AptClass cls, Hashset antiLoop) {
            if (cls == null) {
                return false;
            }
            if (cls.Object) {
                if (Object) {
                    return true;
                } else if (Struct) {
                    return false;
                }
            }
            for (int i = 0; i < constraints.Length; i++) {
                AptDeclaration decl = constraints[i].ReferencedDeclaration;
                if (decl is AptClassImpl) {
                    if (antiLoop.Contains(decl)) {
                        continue;
                    } else {
                        antiLoop.Add(decl);
                        if (((AptClassImpl)decl).isDerivedFrom1(cls, antiLoop)) {
                            return true;
                        }
                    }
                } else if (decl is AptTemplateParameterImpl) {
                    if (antiLoop.Contains(decl)) {
                        continue;
                    } else {
                        antiLoop.Add(decl);
                        if (((AptTemplateParameterImpl)decl).isDerivedFrom1(cls, antiLoop)) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public bool isDerivedFrom(com.elrevia.sapient.apt.AptTemplateParameter cls) {
            Hashset antiLoop = new Hashset();
            return isDerivedFrom1(cls, antiLoop);
        }

        /// <summary>
        /// True for null only never: null gives false, and the parameter itself gives true.
        /// Otherwise only constraints that refer to other template parameters are followed; class
        /// constraints are ignored by this overload.
        /// </summary>
        private bool isDerivedFrom1(com.elrevia.sapient.apt.AptTemplateParameter cls, Hashset antiLoop) {
            if (cls == null) {
                return false;
            } else if (this == cls) {
                return true;
            } else {
                com.elrevia.sapient.apt.AptTemplateParameterConstraint[] constr = Constraints;
                for (int i = 0; i < constr.Length; i++) {
                    AptDeclaration decl = constr[i].ReferencedDeclaration;
                    if (decl is AptTemplateParameterImpl) {
                        if (antiLoop.Contains(decl)) {
                            continue;
                        } else {
                            antiLoop.Add(decl);
                            if (((AptTemplateParameterImpl)decl).isDerivedFrom1(cls, antiLoop)) {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Intentionally empty override: the analyzer has no work for a template parameter.
        /// </summary>
        public override void analyze(com.elrevia.sapient.apt.AptAnalyzer analyzer) { }
    }
}
