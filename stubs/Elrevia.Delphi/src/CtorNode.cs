namespace Elrevia.Delphi
{
	/// <summary>
	/// Constructor node; passes no return type and position zero, then overrides the kind.
	/// </summary>
	[System.Serializable]
	public class CtorNode : MethodNode
	{
		public CtorNode(Node name, FormalParameters parms, NodeList attributes)
			: base(null,name,parms,attributes,0)
		{
			// Set after the base constructor, which assigned Method or AnonymousMethod.
			kind = Kind.Ctor; 
		}
	}
}
