/*
 * Models a field whose declared type is a separate sub-object, created in the constructor and
 * carried along through disposal, node adjustment and cloning. Fields inside an enum get an
 * EnumFildType, and their type is skipped when references are visited. Subclasses supply the
 * initial value through GetInitialValue and SetInitialValue. The SciVariable members run the
 * read-only and can-set checks before they delegate.
 */
using System;

namespace Elrevia.SCI.Impl.Common.Source
{
	[Serializable]
	public abstract class SourceField:SourceMember,SciField
	{
		private readonly SourceAbstractType type;

		public SourceField (SourceFile file,SourceObject owner):base (SciElementKind.Field,file,owner)
		{
			// CreateType is virtual and runs here, after the base constructor but before any
			// subclass constructor body, so an override can't rely on fields that the subclass
			// sets.
			type=CreateType (); 
		}

		public override void Dispose ()
		{
			type.Dispose ();
			base.Dispose ();
		}
		
		public override void AdjustNode (INode node)
		{
			// The type sub-object binds to the type child of the field's node, found through the
			// language helper, before the base adjusts the field itself.
			type.AdjustNode (file.Helper.Characteristics.GetTypeNode (node));
			base.AdjustNode (node);
		}
		
		public override void CloneTo (SourceObject obj)
		{
			SourceField f=(SourceField)obj;
			// Copies this field's type data into the target's already-created type object; the
			// target must be a SourceField or the cast throws.
			f.type.AdjustData (type);
			base.CloneTo (obj);
		}

		protected virtual SourceAbstractType CreateType ()
		{
			if (GetContainingClass ().Kind == SciElementKind.Enum)
				return new EnumFildType (file,this);
			return new SourceAbstractType (file,this);
		}

		protected sealed override string GetSignature ()
		{
			return GetName ();
		}

		protected abstract SciExpression GetInitialValue();

		protected abstract void SetInitialValue(SciExpression expression);

		protected internal override void Visit(SciReferenceVisitor visitor, bool inDeclarationsOnly)
		{
			base.Visit(visitor, inDeclarationsOnly);
			if(GetContainingClass().Kind != SciElementKind.Enum)
				type.VisitReferences(visitor, inDeclarationsOnly);
			if(!inDeclarationsOnly)
			{
				SciExpression init = GetInitialValue();
				if(null != init)
					init.VisitReferences(visitor);
			}
		}

		protected virtual void SetNewType(SciType type_)
		{
			type.SetText(SciModelAccess.Model.GetLanguageHelper(file.Language).ConvertToLanguageForm(
				type_, ContainingScope));
		}
		public override void resolveColision(SciScope container)
		{
			SetName(GuessNameAfterPaste(container),false);
		}
		public override string GuessNameAfterPaste(SciContainer container)
		{
			string id = GetName();
			// Tries the current name, then each successor from NextAutomaticName, until IsSafeName
			// accepts one in the container under the project's name comparator.
			for(;
				!SourceUtil.IsSafeName(id, container,file.project.NameComparator);
				id = SourceUtil.NextAutomaticName(id)){}
			return id;
		}

		public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
		{
			if(SciObjectAtPositionLevel.Type == level)
			{
				SciTextPositions pos = type.GetPositions();
				// Both offsets are inclusive; an offset outside the type's span, or any level
				// other than Type, yields the field itself.
				if(pos.StartOffset <= offset && pos.EndOffset >= offset)
					return type;
			}
			return this;
		}
		public virtual bool CanSetInitialValue(SciExpression expression)
		{
			if(ReadOnly)
				return false;
			// An abstract field in a class part can't take an initial value.
			if(SciElementKind.ClassPart == GetContainingClass().Kind && (SourceElement.HaveProperty(modifiers, SciProperty.Abstract)))
				return false;
			return true;
		}

		protected virtual bool CanSetType(SciType type)
		{
			return true;
		}
		#region SciVariable Members
		bool SciVariable.CanSetType(SciType type)
		{
			if(ReadOnly)
				return false;
			return CanSetType(type);
		}

		SciExpression SciVariable.InitialValue
		{
			get
			{
				return GetInitialValue();
			}
			set
			{
				// A value that fails CanSetInitialValue is ignored without error.
				if(CanSetInitialValue(value))
					SetInitialValue(value);
			}
		}

		SciType SciVariable.Type
		{
			get
			{
				return type;
			}
			set
			{
				SetNewType(value);
			}
		}

		private SciVariable AsSciVariable
		{
			get
			{
				return this;
			}
		}
		#endregion
	}
}
