using System;

namespace Elrevia.Delphi
{
	/// <summary>
	/// Interface identifier node holding the parsed Guid.
	/// </summary>
	[System.Serializable]
	public class GuidNode : Node
	{
		public Guid guid;

		public GuidNode(Guid g) : base(Kind.Guid)
		{
			guid = g;
		}
	}
}
