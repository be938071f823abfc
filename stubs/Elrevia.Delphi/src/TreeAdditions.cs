// Stand-in for the host IDE's Delphi syntax tree (Elrevia.Delphi): nodes the older tree copy lacks.
using System;
using System.Collections;

namespace Elrevia.Delphi
{
	public enum SectionType
	{
	}

	public class TypeParamsNodeList : NodeList
	{
	}

	public class TypeParamNode : Node
	{
		public TypeParamNode() : base(Kind.Unknown)
		{
		}
	}

	public class TypeParameterItemNode : Node
	{
		public TypeParameterItemNode() : base(Kind.Unknown)
		{
		}
	}
}
