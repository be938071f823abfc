using System;

namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Interface identifier node holding the parsed Guid.
	/// </summary>
	internal class GuidNode : Node
	{
		internal Guid guid;

		internal GuidNode(Guid g) : base(Kind.Guid)
		{
			guid = g;
		}
	}
}
