using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Delphi
{
	/// <summary>
	/// Interface identifying if the object supports to be transformed in
	/// a function or procedure. It is used for forward declaration
	/// </summary>
	internal interface IProcFuncTransformable
	{
		/// <summary>
		/// Transform by adding ": type"
		/// </summary>
		/// <param name="new_type"></param>
		void TransformToFunction(string new_type);

		/// <summary>
		/// Transform to procedure by removing type and ":"
		/// </summary>
		void TransformToProcedure();
	}
}
