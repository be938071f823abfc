using System;

namespace Elrevia.SCI.Impl.Common.Source
{

	///<summary>
	/// Represents a source parameter of an routine.
	/// No accessor for parameter represents a feature in visbuild,
	/// therefore I omitted it.
	///</summary>
	public abstract class SourceAccessorParameter : 
		SourceLightObject, 
		SciParameter
	{
		///<summary>
		/// construction
		///</summary>
		protected SourceAccessorParameter(SourceAccessor accessor) : base(accessor.file, accessor)
		{
			// The type is fetched through a virtual call during construction, before any subclass
			// constructor body runs.
			type = GetAccessorType();
		}

		protected abstract SourceAbstractType GetAccessorType();

		///<summary>
		/// Typ of parameter
		///</summary>
		protected readonly SourceAbstractType type;

		protected SourceAccessor Accessor 
		{
			get 
			{
				return (SourceAccessor)Owner;
			}
		}

		protected abstract string GetName();

		///<summary>
		/// acording to the base class interface
		///</summary>
		public abstract void AdjustNode(INode node);

		#region SciParameter Members

		SciObject SciParameter.Owner
		{
			get 
			{
				return this.Accessor;
			}
		}

		#endregion
		#region SciVariable Members

		SciType SciVariable.Type
		{
			get 
			{
				return type;
			}
			set 
			{
				//nothing
			}
		}

		bool SciVariable.CanSetType(SciType type) 
		{
			return false;
		}

		SciExpression SciVariable.InitialValue
		{
			get 
			{
				return null;
			}
			set 
			{
				//noting
			}
		}

		bool SciVariable.CanSetInitialValue(SciExpression expression) 
		{
			return false;
		}

		#endregion

		#region SciElement Members

		/// <summary>
		/// The qualified name is just the parameter name, because the parameter is only reached
		/// through its accessor.
		/// </summary>
		string SciElement.QualifiedName
		{
			get { return ((SciElement)this).Name; }
		}

		SciElementKind SciElement.Kind
		{
			get { return SciElementKind.CodeVariableDeclaration; }
		}

		string SciElement.Name
		{
			get { return GetName(); }
			set { }
		}

		SciTagList SciElement.TagList
		{
			get { return null; }
		}

		SciProperties SciElement.SciProperties
		{
			get { return null; }
		}

		string SciElement.DeclarationText
		{
			get { return ((SciObject)this).GetText(); }
		}

		///<remarks>
		///accessors of api-changed have no real counterpart in 
		///source - they do not have delete functions and 
		///I don't know about action of undo after deleting/adding 
		///accessor so they do not support this flag
		///</remarks>
		bool SciElement.Deleted
		{
			get { return false; }
		}

		long SciElement.TimeStamp
		{
			get { return 0; }
		}

		void SciElement.VisitReferences(SciReferenceVisitor visitor)
		{
			//nothing
		}

		void SciElement.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
		{
			//nothing
		}

		void SciElement.VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly)
		{
			//nothing
		}

		bool SciElement.CanSetName(string name)
		{
			//not a bit of a use - look at remarks for deleted
			return false;
		}

		bool SciElement.CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
		{
			return false;
		}

		SciElement SciElement.MoveTo(SciContainer targetContainer, SciObject anchor, bool before)
		{
			return null;
		}

		bool SciElement.IsPersistent
		{
			get { return true; }
		}

		#endregion
		#region private utilities

		private SciElement AsSciElement
		{
			get { return this; }
		}

		private SciVariable AsSciVariable
		{
			get { return this; }
		}

		private SciParameter AsSciParameter 
		{
			get 
			{
				return this;
			}
		}

		#endregion
	}
}
