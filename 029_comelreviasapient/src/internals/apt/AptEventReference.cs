using Branetec.Modeling.InternalAPI;
using com.elrevia.sapient.internals.dataflow;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.facts.ReflectionEmulation;
using vscode.vselib;
using Branetec.ResStrings;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.apt.common;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.util;
using com.elrevia.sapient.util.exceptions;

namespace com.elrevia.sapient.internals.apt {
    /// <summary>
    /// Links an event to the method that implements it.
    /// </summary>
    public interface AptEventReference {
        AptMethod Method { get; }
        AptEvent  Event { get; }
    }
}
