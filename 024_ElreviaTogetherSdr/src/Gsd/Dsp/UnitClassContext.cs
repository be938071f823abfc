/*
 * Gives a unit class a static context whose name prefix is its qualified name, and extends
 * static-name lookup to units named by uses directives in its source file. A name is looked up in
 * the unit itself first, then in the used units. Used units are resolved once, from the unit's own
 * project or else from its dependencies, and cached.
 */
using System.Collections.Generic;

using Elrevia.SCI;

using Elrevia.Together.Sdr.Gsd.Dsp;
using Elrevia.Together.Sdr.Utils;


namespace Elrevia.Together.Sdr.Gsd.Dsp {
internal class UnitClassContext : ClassStaticContext {
    private Dictionary<string, ClassStaticContext> myUsesUnitClassContexts;

    /// <summary>
    /// Passing the qualified name makes the static name "static_" followed by it, and no letter
    /// prefix is used up.
    /// </summary>
    internal UnitClassContext(IContextVariableStorage storage, SciClass clazz) : base(storage, clazz, clazz.QualifiedName) {
    }

    internal override DspEventContext getVariableContext(string name) {
        DspEventContext context = base.getVariableContext(name);
        if (context != null) {
            return context;
        }
        // Only static names of used units count, and the units those units use are not searched;
        // the first match wins.
        foreach (ClassStaticContext usesUnitClassContext in UsesUnitClassContexts.Values) {
            if (usesUnitClassContext.containsStaticName(name)) {
                return usesUnitClassContext;
            }
        }
        return null;
    }

    private Dictionary<string, ClassStaticContext> UsesUnitClassContexts {
        get {
            if (myUsesUnitClassContexts == null) {
                myUsesUnitClassContexts = new Dictionary<string, ClassStaticContext>();
                var sciFile = Clazz.ContainingFile;
                foreach (SciObject o in sciFile.Objects) {
                    if (o is SciUsesDirective) {
                        var usesDirective = (SciUsesDirective)o;
                        var unitName = usesDirective.UnitName;
                        // Searches the unit's own project first, then takes the first dependency
                        // project that has the namespace.
                        var ns = Clazz.Project.FindNamespace(unitName);
                        if (ns == null) {
                            foreach (SciProject sciProject in SciModelAccess.Model.GetDependencies(Clazz.Project)) {
                                ns = sciProject.FindNamespace(unitName);
                                if (ns != null) {
                                    break;
                                }
                            }
                        }
                        if (ns != null) {
                            // A namespace with no unit class adds nothing.
                            var clazz = GetUnitClass(ns);
                            if (clazz != null) {
                                var context = ClassContextFactory.Instance.GetStaticContext(clazz);
                                // A unit class reached by two uses directives is kept once.
                                if (!myUsesUnitClassContexts.ContainsKey(clazz.QualifiedName)) {
                                    myUsesUnitClassContexts.Add(clazz.QualifiedName, context);
                                }
                            }
                        }
                    }
                }
            }
            return myUsesUnitClassContexts;
        }
    }
}
}
