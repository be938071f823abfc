/*
 * Stands for one numbered instance of a class and hands everything type-related to the shared
 * ClassStaticContext. Its name joins the static context's prefix with its number. Name lookups try
 * instance fields, then static fields, then the static context's lexical parent chain.
 */
using Elrevia.SCI;

namespace Elrevia.Together.Sdr.Gsd.Dsp {
internal class ClassVariableContext : ClassContext {
    private ClassStaticContext myStaticContext;
    private int myNumber;
	private bool myNewlyCreated;

    internal ClassVariableContext(ClassStaticContext staticContext, int number, bool newlyCreated) {
        myStaticContext = staticContext;
        myNumber = number;
		myNewlyCreated = newlyCreated;
    }

    /// <summary>
    /// An instance has the same lexical parent as its class.
    /// </summary>
    internal override DspEventContext ParentContext {
        get {
            return this.StaticContext.ParentContext;
        }
    }

    internal override ClassContext StaticContext {
        get {
            return myStaticContext;
        }
    }

    internal override SciClass Clazz {
        get {
            return this.StaticContext.Clazz;
        }
    }

    internal override bool IsStatic {
        get {
            return false;
        }
    }

    override protected IContextVariableStorage VariableStorage {
        get {
            return myStaticContext.getVariableStorage();
        }
    }

    /// <summary>
    /// Order matters: an instance field shadows a static field of the same name, and both shadow
    /// names from enclosing classes or units.
    /// </summary>
    internal override DspEventContext getVariableContext(string name) {
        if (myStaticContext.containsObjectName(name)) {
            return this;
        }
        if (myStaticContext.containsStaticName(name)) {
            return myStaticContext;
        }
        if (this.ParentContext != null) {
            return this.ParentContext.getVariableContext(name);
        }
        return null;
    }

    internal override bool IsThisOrBaseType(SciClass type) {
        return myStaticContext.IsThisOrBaseType(type);
    }

    internal override bool IsThisType(SciClass type) {
        return myStaticContext.IsThisType(type);
    }

    /// <summary>
    /// Stable for this instance, e.g. prefix "a" and number 2 give "a2".
    /// </summary>
    override protected string getName() {
        return myStaticContext.NamePrefix + myNumber;
    }

    /// <summary>
    /// Unlike getName, this advances the class-wide presentable counter, so two calls on the same
    /// variable can return different names, e.g. "a1" then "a2".
    /// </summary>
    override protected string getPresentableName() {
        return myStaticContext.NamePrefix + myStaticContext.GetNextVariablePresentableNumber();
    }
}
}
