/*
 * A flow-graph value that is a constant and can be read as a plain object.
 */
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.dataflow.flowgraph
{
	public interface IConstantVal : IVal
	{
		object asObject();
	}
}
