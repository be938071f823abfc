/*
 * Represents the static side of one model class and answers which context owns a field name. Field
 * names are split lazily into static and instance tables by the STATIC property, lowercased for
 * Delphi classes. Instance-name lookups also walk the parent class contexts, while static lookups
 * stay in this class. Parent class contexts come from the extends list, or else from the object
 * class, and are fetched through the factory singleton. The lexical parent is the containing class
 * or the namespace's unit class, and variable contexts created here take consecutive numbers from
 * the instance counter.
 */
using System;
using System.Collections.Generic;

using Elrevia.SCI;

using Elrevia.Together.Sdr.Utils;


namespace Elrevia.Together.Sdr.Gsd.Dsp {
internal class ClassStaticContext : ClassContext {
    private SciClass myClass;
    /// <summary>
    /// Keyed by qualified name; built once by ParentClassContexts.
    /// </summary>
    private Dictionary<string, ClassStaticContext> myParentClassContexts;
    /// <summary>
    /// Both tables are null until fillNameToTypeTables runs; then each maps a field name to the
    /// class of that field's variable.
    /// </summary>
    private Dictionary<string, SciClass> myStaticNameToType;
    private Dictionary<string, SciClass> myObjectNameToType;
    private IContextVariableStorage myStorage;
    private string myNamePrefix;
    /// <summary>
    /// Counts variable contexts made by CreateVariableContext; the first one gets number 1.
    /// </summary>
    private int myInstanceCount;
    /// <summary>
    /// Set once the lexical parent has been looked for, so a class with no containing class or unit
    /// is not searched again on every access.
    /// </summary>
    private bool parentContextIsSearched;
    /// <summary>
    /// Kept apart from myInstanceCount; advanced each time a variable context asks for a
    /// presentable name.
    /// </summary>
    private int myCurrentVariablePresentableNumber;

    internal ClassStaticContext(IContextVariableStorage storage, SciClass clazz, string namePrefix) {
        myStorage = storage;
        myClass = clazz;
        myNamePrefix = namePrefix;
    }

    /// <summary>
    /// With prefix "a" the name is "static_a"; a unit class's name holds its qualified name
    /// instead.
    /// </summary>
    override protected string getName() {
        return "static_" + myNamePrefix;
    }

    override protected string getPresentableName() {
        return "static";
    }

    /// <summary>
    /// Pre-increment gives numbers 1, 2, 3; with prefix "b", the third variable gets the name "b3"
    /// from ClassVariableContext.getName.
    /// </summary>
    internal ClassVariableContext CreateVariableContext(bool newlyCreated) {
        return new ClassVariableContext(this, ++myInstanceCount, newlyCreated);
    }

    internal override SciClass Clazz {
        get {
            return myClass;
        }
    }

    internal override bool IsStatic {
        get {
            return true;
        }
    }

    internal override ClassContext StaticContext {
        get {
            return this;
        }
    }

    override protected IContextVariableStorage VariableStorage {
        get {
            return myStorage;
        }
    }

    internal IContextVariableStorage getVariableStorage() {
        return this.VariableStorage;
    }

    /// <summary>
    /// The lexical parent is the containing class or, for a top-level class, the unit class of its
    /// namespace. The context found is stored through setParentContext, so later reads get it from
    /// base.
    /// </summary>
    internal override DspEventContext ParentContext {
        get {
            DspEventContext context = base.ParentContext;
            if (context == null && !parentContextIsSearched) {
                SciClass parentClass = Clazz.ContainingClass;
                if (parentClass == null) {
                    parentClass = this.GetUnitClass(this.Clazz.ContainingNamespace);
                }
                if (parentClass != null) {
                    context = ClassContextFactory.Instance.GetStaticContext(parentClass);
                    this.setParentContext(context);
                }
                parentContextIsSearched = true;
            }
            return context;
        }

    }

    /// <summary>
    /// Returns the first unit-kind class in the namespace other than this context's own class, or
    /// null.
    /// </summary>
    protected SciClass GetUnitClass(SciNamespace ns) {
        foreach (SciClass sClass in ns.Classes) {
            if (sClass.Kind == SciElementKind.UNIT && sClass != this.Clazz) {
                return sClass;
            }
        }
        return null;
    }

    internal override bool IsThisOrBaseType(SciClass type) {
        if (type == null) {
            return false;
        }
        // Matching is by qualified name, not by reference, first against this class and its direct
        // parents.
        bool isThisOrBase = type.QualifiedName == this.Clazz.QualifiedName || this.ParentClassContexts.ContainsKey(type.QualifiedName);
        if (!isThisOrBase) {
            // Then asks each parent in turn, recursing up the hierarchy; the loop stops at the
            // first parent that reports a match.
            for (System.Collections.IEnumerator i = this.ParentClassContexts.Values.GetEnumerator(); !isThisOrBase && i.MoveNext(); isThisOrBase = ((ClassStaticContext)i.Current).IsThisOrBaseType(type)) {}
        }
        return isThisOrBase;
    }

    internal override bool IsThisType(SciClass type) {
        if (type == null) {
            return false;
        }
        return type.QualifiedName == this.Clazz.QualifiedName;
    }

    /// <summary>
    /// Only static fields of this class count here; instance fields are resolved by
    /// ClassVariableContext.
    /// </summary>
    internal override DspEventContext getVariableContext(string name) {
        if (this.containsStaticName(name)) {
            return this;
        }
        return null;
    }

    internal bool containsObjectName(string name) {
        this.fillNameToTypeTables();

        // Delphi names match case-insensitively because both stored and looked-up names are
        // lowercased.
        String key = this.Clazz.Language == "delphi" ? name.ToLower() : name;

        var result = myObjectNameToType.ContainsKey(key);
        if (!result) {
            // The already-normalized key is passed on, and each parent applies its own case rule
            // to it.
            foreach (ClassStaticContext parentClassContext in this.ParentClassContexts.Values) {
                result = parentClassContext.containsObjectName(key);
                if (result) {
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Unlike containsObjectName, this does not consult parents.
    /// </summary>
    internal bool containsStaticName(string name) {
        this.fillNameToTypeTables();
        String key = this.Clazz.Language == "delphi" ? name.ToLower() : name;
        return myStaticNameToType.ContainsKey(key);
    }

    private void fillNameToTypeTables() {
        // Both tables are built together, so one being null means neither is filled.
        if (myStaticNameToType != null && myObjectNameToType != null) {
            return;
        }
        myStaticNameToType = new Dictionary<string, SciClass>();
        myObjectNameToType = new Dictionary<string, SciClass>();
        var fields = Clazz.Fields;
        if (fields != null) {
            foreach (SciElement e in fields) {
                string key = e.Name;
                if (this.Clazz.Language == "delphi") {
                    key = key.ToLower();
                }
                // Fields whose variable class cannot be resolved are left out of both tables, so
                // name lookups do not find them.
                SciClass resolvedClass = SciUtil.ExtractVariableClass(e);
                if (resolvedClass != null) {
                    // A later field with the same key overwrites an earlier one.
                    if (e.SciProperties[SciProperty.STATIC]) {
                        myStaticNameToType[key] = resolvedClass;
                    } else {
                        myObjectNameToType[key] = resolvedClass;
                    }
                }
            }
        }
    }

    private Dictionary<string, ClassStaticContext> ParentClassContexts {
        get {
            if (myParentClassContexts == null) {
                myParentClassContexts = new System.Collections.Generic.Dictionary<string, ClassStaticContext>();
                var extendsList = Clazz.ExtendsList;
                if (extendsList != null) {
                    foreach (SciInheritance e in extendsList.Inheritences) {
                        var parentClass = e.ReferencedElement as SciClass;
                        if (parentClass != null) {
                            var parentClassContext = ClassContextFactory.Instance.GetStaticContext(parentClass);
                            myParentClassContexts.Add(parentClass.QualifiedName, parentClassContext);
                        }
                    }
                }
                // A class with no resolvable base gets the object class as its parent. The check
                // against this keeps the object class from becoming its own parent, which would
                // make IsThisOrBaseType and containsObjectName recurse without end.
                if (myParentClassContexts.Count == 0) {
                    ClassStaticContext parentClassContext = this.myStorage.GetObjectClassContext(this.Clazz);
                    if (this != parentClassContext) {
                        myParentClassContexts.Add(parentClassContext.Clazz.QualifiedName, parentClassContext);
                    }
                }
            }
            return myParentClassContexts;
        }
    }

    internal string NamePrefix {
        get {
            return myNamePrefix;
        }
    }

    internal int InstanceCount {
        get {
            return myInstanceCount;
        }
    }

    /// <summary>
    /// Each call yields a new number, so repeated requests give 1, 2, 3.
    /// </summary>
    internal int GetNextVariablePresentableNumber() {
        return ++myCurrentVariablePresentableNumber;
    }
}
}
