/*
 * Returns fileTypeOf for a FileTypeRef and null for any other type reference.
 */
using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi
{
	using Elrevia.SCI;
	using Elrevia.SCI.Impl;

	static class TypeRef_Helper
	{
		public static Elrevia.Delphi.Node typename(Elrevia.Delphi.TypeRef thiss)
		{
			FileTypeRef ftr = thiss as FileTypeRef;
			if (ftr != null)
			{
				return ftr.fileTypeOf;
			}
			return null;
		}
	}
}
