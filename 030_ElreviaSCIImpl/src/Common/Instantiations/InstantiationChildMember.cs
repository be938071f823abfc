namespace Elrevia.SCI.Impl.Common.Instantiations
{
	/// <summary>
	/// Base class for child elements of instantiation objects, which are members altogether.
	/// especially, methods, operators,  constructors and fields.
	/// possible children: parameters and statements
	/// </summary>
	internal class InstantiationChildMember: InstantiationChildElement, SciMember
	{
		protected InstantiationChildMember(SciElement owner,SciElement element):base(owner,element)
		{
		}
		
		#region SciMember Members

		SciClass SciMember.ContainingClass
		{
			// The owner must be a SciClass, or this cast throws; the constructor accepts any
			// SciElement.
			get { return (SciClass)owner; }
		}

		string SciMember.Signature
		{
			get { return GetSignature(); }
		}

		SciMemberDefinition SciMember.Definition
		{
			// No definition is exposed; always null.
			get { return null; }
		}

		#endregion

		private SciMember AsSciMember
		{
			get { return this; }
		}
	}
}
