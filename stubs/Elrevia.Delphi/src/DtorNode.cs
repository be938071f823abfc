namespace Elrevia.Delphi
{
	/// <summary>
	/// Destructor node; passes no return type and position zero, then overrides the kind.
	/// </summary>
	[System.Serializable]
	public class DtorNode : MethodNode
	{
		public DtorNode(Node name, FormalParameters parms, NodeList attributes)
			: base(null,name,parms,attributes,0)
		{
			// Set after the base constructor, which assigned Method or AnonymousMethod.
			kind = Kind.Dtor;
		}
	}
}
