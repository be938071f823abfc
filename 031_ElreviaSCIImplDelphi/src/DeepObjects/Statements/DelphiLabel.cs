/*
 * Wraps a goto label's parse node as a read-only SciLabel. Its name comes from the node and its
 * text positions come from the node helper. Scope, file, project and language are all read from
 * the owning object, so these members need a non-null owner. Every editing operation reports that
 * it cannot run and either does nothing or returns null.
 */
namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Statements {
	using Elrevia.Delphi;
	using Elrevia.Studio.Delphi.STAPI;
	using Elrevia.SCI;
	using Elrevia.SCI.Impl.Common.Source;

	/// <summary>
	/// DelphiLabel is the class which represents goto statement label.
	/// </summary>
	class DelphiLabel : SciLabel {
		protected IDelphiNode node;
		protected SciObject owner;
		INodeHelper nodeHelper;
		UserData us;

		internal DelphiLabel(INodeHelper nodeHelper, IDelphiNode node, SciObject owner) {
			this.node = node;
			this.owner = owner;
			this.nodeHelper = nodeHelper;
		}

		public string getName() 
		{
			return GetText();
		}

		public bool ReadOnly 
		{
			get{ return true; }
		}

		public SciTextPositions Positions{ 
			get { 
				if(node != null)
					return new SciTextPositions(nodeHelper.GetStartLoc(node), 
						nodeHelper.GetEndLoc(node));

				// With no node, the label reports start and end offsets of -1.
				return new SciTextPositions(-1, -1);
			}
		}
		public SciObject Copy(){
			return null; }
		public	SciScope ContainingScope{
			get { return owner.ContainingScope; }}

		public	SciFile ContainingFile{
			get{
				return owner.ContainingFile;
			}
		}
		
		public bool CanReplace(SciObject newObj){
			return false; }
		public bool CanDelete(){
			return false; }
		public	SciObject Replace(SciObject newObj){
			return null; }
		public SciObject Cut(){
			return null;
		}
		public void Delete(){}
		public bool CanCut(){
			return false; }

		public	SciUserData UserData{
			// The user data object is created on first access and then reused for the life of this
			// label.
			get{ if(us == null)
					 us = new UserData();
				 return us;
			}
		}

		public  SciProject Project{ get{ return owner.Project; } }

		public string GetText()
		{
			if(node == null)
				return string.Empty;
			// The node is cast to Unresolved, so a label node of any other type throws
			// InvalidCastException here.
			return ((Unresolved)node).name;
		}

		public string Language
		{
			get{
				return owner.Language;
			}
		}
	}
}
