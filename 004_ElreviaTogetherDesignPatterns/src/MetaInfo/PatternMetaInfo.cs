using System.Collections.Generic;

using Elrevia.Together.OpenAPI3.DesignPatterns.Templet;

namespace Elrevia.Together.DesignPatterns.MetaInfo
{
	/// <summary>
	/// The metaclasses that .dpatt files may use, in the order they were registered, looked up by
	/// their metaclass name.
	/// </summary>
	public class PatternMetaInfo : List<IPatternMetaMetaclass>, IPatternMetaInfo
	{
		/// <summary>
		/// The metaclass registered under the name, or null.
		/// </summary>
		public IPatternMetaMetaclass this[string metaclass]
		{
			get { return Find(m => m.Metaclass == metaclass); }
		}
	}
}
