/* COCC.cs -- check for the type of container element.
 * 
 * $Revision: 1.4 $, $Date: 2006/10/31 22:33:00 $
 *
 * AUDIT CHECKS IMPLEMENTED:
 * 
 * COCC.1 -- get from a container of the element incompatible with 
 * required class.
 * COCC.2 -- insertion of an element that will be incompatible with 
 * a type required by get method.
 * COCC.3 -- array copy of incompatible type.
 */
using System;
using System.Collections;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.fsa;
using com.elrevia.sapient.dataflow;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.util;
using Elrevia.Together.InternalAPI.Util;

namespace com.elrevia.sapient.audit.plugin { 
public class COCC : AuditRuleImpl {  
    /// <summary>
    /// Once stateId reaches this count, step adds new element types to the current state in place
    /// instead of creating another state, which bounds how many states are made.
    /// </summary>
    internal const int MAX_STATES = 512;

    /// <summary>
    /// Set from OnlyNewContainers; when true, step ignores variables still in undefState, so only
    /// containers that started in initState are tracked.
    /// </summary>
    bool onlyNew = false;
    /// <summary>
    /// Set from HeterogenousContainers; when true, a typed get is reported only if no stored type
    /// fits, and when false, it is reported if any stored type does not fit.
    /// </summary>
    bool heterogenous = false;
    /// <summary>
    /// Guards the one-time lookup of the five container classes in the ContainerFSA constructor;
    /// the classes are kept on this rule instance and shared by every FSA it builds.
    /// </summary>
    bool initialized = false;
    AptClass mapClass;
    AptClass dictionaryClass;
    AptClass collectionClass;
    AptClass iteratorClass;
    AptClass enumerationClass;
    
    public COCC() : base(DECLARATION_GRP | DATAFLOW_REQ) {}

    /// <summary>
    /// Two types are compatible when either is assignable to the other; failing that, they are
    /// compatible when they have the same number of array dimensions and their referenced classes
    /// are compatible. Types that are not assignable and differ in dimension count give false.
    /// </summary>
    static bool isCompatible(AptType t1, AptType t2) {
        if (t1.isAssignableTo(t2) || t2.isAssignableTo(t1)) {
            return true;
        } 
        if (t1.NumberOfArrayDimensions == t2.NumberOfArrayDimensions) {
            return isCompatibleClass(t1.ReferencedClass, 
                                     t2.ReferencedClass);
        }
        return false;
    }

    /// <summary>
    /// Classes are compatible when one derives from the other. Otherwise, if the first is an
    /// interface, any of its descendants may match the second, recursing down the hierarchy; only
    /// if the first is not an interface are the second's descendants tried. Two unrelated
    /// non-interface classes give false.
    /// </summary>
    static bool isCompatibleClass(AptClass c1, AptClass c2) {
        if (c1.isDerivedFrom(c2) || c2.isDerivedFrom(c1)) { 
            return true;
        } 
        if (c1.Kind == AptObject_Fields.INTERFACE) { 
            foreach (AptClass d in c1.Descendants) { 
                if (isCompatibleClass(d, c2)) { 
                    return true;
                }
            } 
        } else if (c2.Kind == AptObject_Fields.INTERFACE) { 
            foreach (AptClass d in c2.Descendants) { 
                if (isCompatibleClass(c1, d)) { 
                    return true;
                }
            } 
        }
        return false;
    }
   
    /// <summary>
    /// Both options default to false when absent from the registry.
    /// </summary>
    public override void setParameters(IParameterRegistry registry) {
        onlyNew = registry.getBooleanValue("OnlyNewContainers", false);
        heterogenous = registry.getBooleanValue("HeterogenousContainers", false);
    }
     
    /// <summary>
    /// Each read builds a fresh ContainerFSA over the current Model.
    /// </summary>
    public override FSA[] FSA {
        get { 
            return new FSA[] { new ContainerFSA(this, Model) };
        }
    }
    
    /// <summary>
    /// An element type seen stored into a container, together with the position of the store;
    /// COCC.2 later points at that position.
    /// </summary>
    internal class TargetType { 
        internal AptType type;
        internal AptPosition pos;

        /// <summary>
        /// Equality and hashing use the type only, so two entries for the same type at different
        /// positions count as equal.
        /// </summary>
        public override bool Equals(object o) { 
            return o is TargetType && type.Equals(((TargetType)o).type);
        }
        
        public override int GetHashCode() { 
            return type.GetHashCode();
        }

        internal TargetType(AptType type, AptPosition pos) { 
            this.type = type;
            this.pos = pos;
        }
    }

    /// <summary>
    /// Dataflow state for one container variable: the set of element types stored into it along the
    /// path so far.
    /// </summary>
    internal class ContainerState : FSAState { 
        internal Hashset/*<TargetType>*/ types;

        internal ContainerState(int id) : base(id) { 
            this.types = new Hashset();
        }

        /// <summary>
        /// Copies the old set into a new one before adding, so extending a path leaves the old
        /// state untouched, e.g. old {A} plus B gives a new state {A, B} while the old one stays
        /// {A}.
        /// </summary>
        internal ContainerState(int id, ContainerState oldState, TargetType newType) : base(id) { 
            this.types = new Hashset();
            types.AddRange(oldState.types);
            types.Add(newType);
        }

        /// <summary>
        /// States are compared by their type sets alone; the id plays no part.
        /// </summary>
        public override bool Equals(object o) { 
            return o is ContainerState && SupportClass.EqualsSupport.Equals(types, ((ContainerState)o).types);
        }
    }

    /// <summary>
    /// Finite-state automaton that follows each container variable, records which element types are
    /// put into it, and checks explicit casts of elements taken back out against those types.
    /// </summary>
    internal class ContainerFSA : FSA {

        private COCC enclosingInstance;
        /// <summary>
        /// Last state id handed out; it starts at 2 because ids 1 and 2 belong to undefState and
        /// initState, and each new ContainerState takes the next one.
        /// </summary>
        int stateId;
        /// <summary>
        /// Shared start state for containers of unknown origin; step never extends it in place,
        /// because the MAX_STATES branch excludes it.
        /// </summary>
        ContainerState undefState;
        /// <summary>
        /// Shared start state for containers created with new whose arguments are all integers, or
        /// that have no arguments.
        /// </summary>
        ContainerState initState;

        /// <summary>
        /// Overrides the FSA default of false.
        /// </summary>
        public override bool copyPropagateStates() {
            return true;
        }

        /// <summary>
        /// Only local variables and formal parameters whose type the FSA accepts qualify; a null
        /// variable or a field does not.
        /// </summary>
        bool isAnalyzableVariable(AptVariable var) { 
            return var != null
                && (var.LocalVariable || var.FormalParameter)
                && this.applicable(var);
        }
        
        /// <summary>
        /// Picks the start state from the initializer. A non-assignment gives undefState, and
        /// object creation with only integer-typed arguments gives initState. Copy forms of an
        /// analyzable variable c, such as c.toArray(), c.values().iterator() or an explicit cast of
        /// c.toArray(), give null. Anything else gives undefState.
        /// </summary>
        public override FSAState start(AptVariable v, AptExpression init) {
            if (!(init is AptAssignmentExpression)) { 
                return undefState;
            }
            AptExpression e = ((AptAssignmentExpression)init).RightOperand;
            if (e is AptObjectCreationExpression) { 
                AptExpression[] args = ((AptObjectCreationExpression)e).getArguments();
                for (int i = 0; i < args.Length; i++) { 
                    AptType t = args[i].Type;
                    // One non-integer argument, such as an existing collection, leaves the
                    // contents unknown.
                    if (!t.IntegerType) { 
                        return undefState;
                    }
                }
                return initState;
            } else if (e is AptMethodCallExpression) { 
                AptMethodCallExpression mc = (AptMethodCallExpression)e;
                if (mc.Target is AptVariableAccessExpression) { 
                    AptVariable c = mc.Target.ReferencedVariable;
                    if (isCopyMethod(mc.Method) && isAnalyzableVariable(c))
                    { 
                        // Returning null here pairs with step, which records the source
                        // container's state on the same copy call through noteResult.
                        return null;
                    }
                } else if (mc.Target is AptMethodCallExpression) { 
                    // Matches the chain c.values().iterator(): the outer method must be iterator,
                    // the inner one values, and c an analyzable variable.
                    AptMethodCallExpression mc2 
                        = (AptMethodCallExpression)mc.Target;
                    AptExpression target = mc2.Target;
                    AptMethod method = mc.Method;
                    AptMethod method2 = mc2.Method;
                    if (method != null && method2 != null) {
                        if (target is AptVariableAccessExpression) { 
                            AptVariable c = target.ReferencedVariable;
                            if (method.Name.Equals("iterator") 
                                && method2.Name.Equals("values") 
                                && isAnalyzableVariable(c))
                            {
                                return null;
                            }
                        }
                    }
                }
            } else if (e is AptCastExpression) {  
                AptCastExpression c = (AptCastExpression)e; 
                e = c.Operand;
                // Only explicit casts count; an implicit cast around a copy call falls through to
                // undefState.
                if (!c.ImplicitCast && e is AptMethodCallExpression) { 
                    AptMethodCallExpression mc = (AptMethodCallExpression)e;
                    if (mc.Target is AptVariableAccessExpression) { 
                        AptVariable d = mc.Target.ReferencedVariable;
                        if (isCopyMethod(mc.Method) && isAnalyzableVariable(d)) { 
                            return null;
                        }
                    }
                }
            }
            return undefState;
        }
    
        /// <summary>
        /// toArray, values, elements and clone qualify on any class, while iterator and
        /// listIterator qualify only on classes derived from Collection. A missing method or
        /// declaring class gives false.
        /// </summary>
        private bool isCopyMethod(AptMethod method) { 
            if (method == null || method.DeclaringClass == null) { 
                return false;
            }
            String mthName = method.Name;
            return mthName.Equals("toArray")
                || ((mthName.Equals("iterator")
                     || mthName.Equals("listIterator")
                    ) && method.DeclaringClass.isDerivedFrom(enclosingInstance.collectionClass))
                || mthName.Equals("values")
                || mthName.Equals("elements")
                || mthName.Equals("clone");
        }
    
        /// <summary>
        /// Advances v's state over one program object t. Stores into v may add a type, and copy
        /// calls on v pass its state to their result. Explicit casts of elements taken from v are
        /// checked against the stored types. Everything else returns the state unchanged.
        /// </summary>
        public override FSAState step(AptVariable v, FSAState state, AptObject t) {
            if (enclosingInstance.onlyNew && state == undefState) { 
                return state;
            }
            // Array element store v[i] = r: the runtime type of r is recorded only when it is a
            // structure, array or buffer kind.
            if (t is AptAssignmentExpression) { // put to array
                AptAssignmentExpression a = (AptAssignmentExpression)t;
                AptExpression l = a.LeftOperand;
                if (l is AptArrayAccessExpression) { 
                    AptArrayAccessExpression e = (AptArrayAccessExpression)l;
                    if (e.Base.ReferencedVariable == v) { 
                        AptExpression r = a.RightOperand;
                        AptType type = r.RuntimeType;
                        if (applicableType(type)) { 
                            ContainerState cs = (ContainerState)state;
                            // Past MAX_STATES the type joins the current state's set in place, and
                            // that same state is returned at the end of step.
                            if (cs != undefState && stateId >= MAX_STATES) {
                                // To suppress infinity searching mechanism
                                cs.types.Add(new TargetType(type, t.Position));
                            } else { 
                                // If a stored type is already assignable to the new type, the
                                // state is returned as is. Otherwise a new state with the next id
                                // extends the set, e.g. {A} plus an unrelated B becomes a new
                                // state {A, B}.
                                foreach (TargetType st in cs.types) { 
                                    if (st.type.isAssignableTo(type)) { 
                                        return state;
                                    }
                                }
                                return new ContainerState(++stateId, cs, 
                                                          new TargetType(type, t.Position));
                            }
                        }
                    }
                }
            } else if (t is AptMethodCallExpression) { 
                AptMethodCallExpression c = (AptMethodCallExpression)t;
                AptMethod method = c.Method;
                if (method != null) { 
                    AptExpression target = c.Target;
                    if (target != null) { 
                        // Calls made directly on v are either element stores with at least one
                        // argument, or copy methods whose result receives v's state.
                        if (target.ReferencedVariable == v) {
                            String mtn = method.Name;
                            AptExpression[] args = c.getArguments();
                            // The last argument is taken as the stored element, so for put(key,
                            // value) or set(index, value) it is the value's runtime type that is
                            // recorded.
                            if (args.Length > 0 
                                && (mtn.Equals("add") 
                                    || mtn.Equals("put")
                                    || mtn.Equals("set")
                                    || mtn.Equals("push")))
                            { 
                                AptType type = args[args.Length-1].RuntimeType; 
                                if (type != null && applicableType(type)) { 
                                    ContainerState cs = (ContainerState)state;
                                    if (cs != undefState && stateId >= MAX_STATES) {
                                        // To suppress infinity searching mechanism
                                        cs.types.Add(new TargetType(type, t.Position));
                                    } else { 
                                        foreach (TargetType st in cs.types) { 
                                            if (st.type.isAssignableTo(type)) { 
                                                return state;
                                            }
                                        }
                                        return new ContainerState(++stateId, cs, 
                                                                  new TargetType(type, t.Position));
                                    }
                                }
                            } else if (isCopyMethod(method)) { 
                                // propagate to method returning array or enumeration
                                Analyzer.noteResult(t, state);
                            }
                        } else if (target is AptMethodCallExpression) { 
                            // container.values().iterator()
                            AptMethodCallExpression c2 = (AptMethodCallExpression)target;
                            // For c.values().iterator(), the inner call's target must be v; the
                            // iterator expression then receives v's state.
                            target = c2.Target;
                            AptMethod m2 = c2.Method;
                            if (m2 != null && target != null) { 
                                if (method.Name.Equals("iterator")
                                    && m2.Name.Equals("values")
                                    && target.ReferencedVariable == v)
                                {
                                    Analyzer.noteResult(t, state);
                                }
                            }
                        }
                    }
                }
            } else if (t is AptCastExpression) { 
                // get from container
                AptCastExpression c = (AptCastExpression)t;
                AptExpression e = c.Operand;
                // Only explicit casts are treated as a typed get.
                if (!c.ImplicitCast && e is AptMethodCallExpression) { 
                    AptMethodCallExpression mc = (AptMethodCallExpression)e;
                    AptMethod method = mc.Method;
                    AptExpression target = mc.Target;
                    if (method != null 
                        && target != null
                        && target.ReferencedVariable == v)
                    { 
                        // Element-returning methods on v are checked here. For toArray, the cast
                        // must be to a one-dimensional array, and its element type is what is
                        // checked.
                        String mt = method.Name;
                        if (mt.Equals("get") || mt.Equals("pop") 
                            || mt.Equals("peek") || mt.Equals("next") 
                            || mt.Equals("nextElement") || mt.Equals("toArray" ))
                        { 
                            AptType type = c.Type;
                            if ("toArray".Equals(mt)) { 
                                if (type.NumberOfArrayDimensions != 1) { 
                                    return state;
                                }
                                // toArray(a) with one argument reports COCC.3 when the argument's
                                // runtime type is not assignable to the cast type, unless either
                                // type is the null type.
                                AptExpression[] args = mc.getArguments();
                                if (args.Length == 1) { 
                                    AptType tt = args[0].RuntimeType;
                                    if (tt.Kind != AptObject_Fields.NULL_TYPE
                                        && type.Kind != AptObject_Fields.NULL_TYPE
                                        && !tt.isAssignableTo(type))
                                    { 
                                        enclosingInstance.message(mc, "AuditCOCC.3", 
                                                new Object[]{tt, type});
                                    }
                                }
                                type = type.ElementType; 
                            } 
                            // A cast to the null type has no element type to check.
                            if (type.Kind == AptObject_Fields.NULL_TYPE) { 
                                return state;
                            }

                            ContainerState cs = (ContainerState)state;
                            IEnumerator e1 = cs.types.GetEnumerator();
                            // Heterogenous mode reports only when no stored type is compatible
                            // with the cast, e.g. stored {A, B} and a cast to A passes; an empty
                            // set never reports.
                            if (enclosingInstance.heterogenous) { 
                                if (cs.types.Count == 0) { 
                                    return state;
                                }
                                while (e1.MoveNext()) { 
                                    if (isCompatible(((TargetType)e1.Current).type, type)) { 
                                        return state;
                                    }
                                }
                            } else { 
                                // Otherwise a single incompatible stored type is enough to report,
                                // e.g. stored {A, B} and a cast to A reports because of B; an
                                // empty set never reports.
                                bool incompatible = false;
                                while (e1.MoveNext()) { 
                                    if (!isCompatible(((TargetType)e1.Current).type, type)) { 
                                        incompatible = true;
                                        break;
                                    }
                                }
                                if (!incompatible) { 
                                    return state;
                                }
                            }
                            // COCC.1 is placed on the cast. When that message is not null, each
                            // incompatible stored type adds a COCC.2 at its insertion position,
                            // attached to the COCC.1 message.
                            IAuditMessage msg = enclosingInstance.message(t, "AuditCOCC.1", new Object[]{type});
                            if (msg != null) { 
                                e1 = cs.types.GetEnumerator();
                                while (e1.MoveNext()) { 
                                    TargetType ct = (TargetType)e1.Current;
                                    if (!isCompatible(ct.type, type)) { 
                                        enclosingInstance.message(msg, ct.pos, "AuditCOCC.2", new Object[]{ct.type});
                                    }
                                }
                            }
                        } else if (isCopyMethod(method)) { 
                            // propagate to method returning array or enumeration
                            Analyzer.noteResult(t, state);
                        }
                    }
                } else if (e is AptArrayAccessExpression) { // get from array
                    // Reading v[i] through an explicit cast always follows the heterogenous rule:
                    // it reports only when the set is non-empty and no stored type is compatible
                    // with the cast.
                    AptArrayAccessExpression e1 = (AptArrayAccessExpression)e;
                    if (e1.Base.ReferencedVariable == v) { 
                        AptType type = c.Type;
                        if (type.Kind == AptObject_Fields.NULL_TYPE) {
                            return state;
                        }
                        ContainerState cs = (ContainerState)state;
                        IEnumerator storedTypes = cs.types.GetEnumerator();
                        if (cs.types.Count != 0) { 
                            while (storedTypes.MoveNext()) { 
                                if (isCompatible(((TargetType)storedTypes.Current).type, type)) { 
                                    return state;
                                }
                            }
                        } else {
                            return state;
                        }
                        IAuditMessage msg = enclosingInstance.message(t, 
                                                                         "AuditCOCC.1", new Object[]{type});
                        if (msg != null) { 
                            storedTypes = cs.types.GetEnumerator();
                            while (storedTypes.MoveNext()) { 
                                TargetType ct = (TargetType)storedTypes.Current;
                                if (!isCompatible(ct.type, type)) { 
                                    enclosingInstance.message(msg, ct.pos, "AuditCOCC.2", new Object[]{ct.type});
                                }
                            }
                        }
                    }
                }
            }
            return state;
        }

        /// <summary>
        /// A variable without an initializer starts in undefState.
        /// </summary>
        public override FSAState start(AptVariable v) {
            return undefState;
        }

        /// <summary>
        /// One-dimensional arrays always qualify and multi-dimensional arrays never do; non-array
        /// types qualify when their class derives from Map, Dictionary, Collection, Enumeration or
        /// Iterator.
        /// </summary>
        public override bool applicable(AptVariable v) { 
            AptType type = v.getType();
            int n = type.NumberOfArrayDimensions;
            if (n == 1) { 
                return true;
            } 
            if (n == 0) { 
                AptClass cls = type.ReferencedClass;
                if (cls != null && (cls.isDerivedFrom(enclosingInstance.mapClass) 
                                    || cls.isDerivedFrom(enclosingInstance.dictionaryClass)
                                    || cls.isDerivedFrom(enclosingInstance.collectionClass)
                                    || cls.isDerivedFrom(enclosingInstance.enumerationClass)
                                    || cls.isDerivedFrom(enclosingInstance.iteratorClass)))
                { 
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only structure, array and buffer kinds are tracked; stores of any other kind leave the
        /// state unchanged.
        /// </summary>
        public bool applicableType(AptType type) { 
            return type.Kind == AptObject_Fields.STRUCTURE
                || type.Kind == AptObject_Fields.ARRAY
                || type.Kind == AptObject_Fields.BUFFER;
        }

        /// <summary>
        /// The class lookups by Java name run only for the first ContainerFSA of a rule instance;
        /// later ones reuse those classes, whatever model they are given.
        /// </summary>
        internal ContainerFSA(COCC enclosingInstance, AptModel model) {
            this.enclosingInstance = enclosingInstance;
            this.stateId = 2;
            this.undefState = new ContainerState(1);
            this.initState = new ContainerState(2);
            if (!enclosingInstance.initialized) { 
                enclosingInstance.collectionClass = model.findClass("java.util.Collection");
                enclosingInstance.mapClass = model.findClass("java.util.Map");
                enclosingInstance.dictionaryClass = model.findClass("java.util.Dictionary");
                enclosingInstance.iteratorClass = model.findClass("java.util.Iterator");
                enclosingInstance.enumerationClass = model.findClass("java.util.Enumeration");
                enclosingInstance.initialized = true;
            }
        }
    
    }
}

}
