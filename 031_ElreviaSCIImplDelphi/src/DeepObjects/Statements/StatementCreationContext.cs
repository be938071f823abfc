/*
 * Carries the containing file, owner object and body code block into statement constructors, and
 * none of these can change after construction. When built from a parent statement, it takes the
 * file from that statement and inherits the body block only if the parent is a
 * DelphiStatementBase; otherwise the body block stays null. ScopeFromOwner returns null for no
 * owner, the owner when it is a scope, and otherwise the owner's containing scope.
 */
using Elrevia.SCI;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Statements	
{
	/// <summary>
	/// This class allows passing of different parameters to statement constructor.
	/// </summary>
	class StatementCreationContext
	{
		SciFile sciFile;
		SciObject owner;
		SourceCodeBlock bodyBlock;

		public StatementCreationContext(SciFile sciFile, SciObject owner, SourceCodeBlock bodyBlock)
		{
			this.sciFile = sciFile;
			this.owner = owner;
			this.bodyBlock = bodyBlock;
		}
		
		public StatementCreationContext(SciStatement owner)
		{
			this.sciFile  = owner.ContainingFile;
			this.owner = owner;
			if( owner is DelphiStatementBase )
				this.bodyBlock = (owner as DelphiStatementBase).BodyBlock;
		}

		StatementCreationContext(StatementCreationContext r)
		{
			this.sciFile = r.sciFile;
			this.owner = r.owner;
			this.bodyBlock = r.bodyBlock;
		}

		public StatementCreationContext Clone()
		{
			return new StatementCreationContext(this);
		}

		public SciScope ScopeFromOwner()
		{
			if(owner == null) return null;
			if(!(owner is SciScope))
				return owner.ContainingScope;
			return (SciScope)owner;
		}

		public SciFile ContainingFile
		{
			get { return sciFile; }
		}
		public SourceCodeBlock BodyBlock
		{
			get { return bodyBlock; }
		}
		public SciObject Owner
		{
			get { return owner; }
		}
	}
}
