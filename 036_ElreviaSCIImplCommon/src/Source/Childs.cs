/*
 * Declares accessors for an object's child collection and generic parameters.
 */
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Common.Source
{
	public interface ChildsHolder
	{
		Childs GetChilds();
	}
	
	internal interface GenericParametersHolder
	{
		GenericParameters GetGenericParameters();
	}
}
