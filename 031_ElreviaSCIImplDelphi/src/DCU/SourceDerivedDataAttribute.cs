using System;

namespace Elrevia.SCI.Impl.Delphi.DCU
{
	/// <summary>
	/// Marks a model class whose data is derived from another source: src names where it comes
	/// from, lang the language of that source.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	internal class SourceDerivedDataAttribute : Attribute
	{
		public string src;
		public string lang;
	}
}
