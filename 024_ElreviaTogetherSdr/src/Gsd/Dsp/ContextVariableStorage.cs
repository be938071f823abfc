/*
 * Declares a filter that decides whether a class and its implementation are shown, and a store
 * that maps names within an event context to class contexts, with push, pop and restore of its
 * state.
 */
using System;
using Elrevia.SCI;
namespace Elrevia.Together.Sdr.Gsd.Dsp {
	internal interface ClassFilter
	{
		bool showClass(SciClass sciClass);
		bool showClassImplementation(SciClass sciClass);
		void prepare();
	}

	internal interface IContextVariableStorage {

		void PutVariable(DspEventContext context, String nameInContext, ClassContext variable);
		ClassContext GetVariable(DspEventContext context, String nameInContext);
		ClassContext GetVariable(String absoluteName);
		void PushState();
		Object PopState();
		void SetState(Object nameToVar);
		ClassStaticContext GetObjectClassContext(SciElement element);
	}
}
