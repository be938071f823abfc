/*
 * Resolves, once at construction, which context owns a named variable, then binds later variables
 * under that name in that owning context.
 */
namespace Elrevia.Together.Sdr.Gsd.Dsp {
internal class RefVariableContext {
    private string myContextVarName;
    private DspEventContext myContext;

    internal RefVariableContext(DspEventContext refVarContext,string refVarContextName) {
		myContextVarName= refVarContextName;
        // The lookup starts at the given context and may return an enclosing or static context
        // instead.
        myContext = refVarContext.getVariableContext(refVarContextName);
    }

	internal void putLocalVariable(ClassContext variable){
		myContext.putLocalVariable(myContextVarName,variable);
	}
}
}
