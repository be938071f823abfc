using System;
using System.Collections;

namespace Elrevia.SCI.Impl.Common.Source
{
	///<summary>
	///member, jehoz telo se sklada ze segmentu Type a accessors
	///</summary>
	[Serializable()]
	public abstract class SourceCompoundMember : 
		SourceMember, 
		SciCompoundMember, 
		SciContainer
	{
		///<summary>
		///a type reprezentujici navratovy typ member
		///</summary>
		protected SourceAbstractType type;
		//naplni se v updatovacich metodach

		///<summary>
		///kolekce accessoru
		///</summary>
		public AccessorsElements accessors = new AccessorsElements();

		/// <summary>
		/// The type object is created here through a virtual call, so a subclass override of
		/// CreateType runs before the subclass constructor body.
		/// </summary>
		internal SourceCompoundMember(SciElementKind kind, SourceFile file, SourceObject owner) : base(kind, file, owner)
		{
			type = CreateType();
		}

		#region memory management
		
		public override void Dispose()
		{
			accessors.Clear();
			accessors = null;
			type.Dispose();
			type = null;
			base.Dispose();
		}
		
		#endregion

		///<summary>
		///overridujici metoda zajistujici update ze source v bufferu
		///nezapomenout na volani basemethody!
		///accessory vyzaduji ze v obou metodach se take overriduji
		///napr. @see SourceMethod a @see SourceProperty
		///</summary>
		///<param name="n">source file</param>
		public override void AdjustNode(INode n)
		{
			// Old accessors are dropped first and refilled after the base adjust, so the accessor
			// list always reflects only the current node.
			accessors.DropChilds();
			type.AdjustNode(file.Helper.Characteristics.GetTypeNode(n));
			base.AdjustNode(n);
			new Filler().FillAccessors(this, n, file);
		}
		

		protected virtual SourceAbstractType CreateType() 
		{
			return new SourceAbstractType(this.file, this);
		}

		///<summary>
		///pomocna metoda pro CloneTo v potomcich
		///</summary>
		public override void CloneTo(SourceObject owner)
		{
			((SourceCompoundMember)owner).type.AdjustData(this.type);
			// The return type is copied into the new owner before the base clone runs.
			base.CloneTo(owner);
		}

		protected internal override void Visit(SciReferenceVisitor visitor, bool inDeclarationsOnly) 
		{
			base.Visit(visitor, inDeclarationsOnly);
			type.VisitReferences(visitor, inDeclarationsOnly);
			
			// The accessor collection is copied first, so a visitor that changes the accessors
			// does not break the enumeration.
			ArrayList iter = new ArrayList(accessors.AsCollection);
			foreach (SourceElement element in iter)
			{
				element.Visit(visitor, inDeclarationsOnly);
			}
		}


		public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset) 
		{
			// Only at member level does the search go into the type or accessors. Offsets are
			// inclusive at both ends, and the type is checked before any accessor.
			if (level == SciObjectAtPositionLevel.Member)
			{
				SciTextPositions pos = type.GetPositions();
				if (pos.StartOffset <= offset && pos.EndOffset >= offset)
				{
					return type;
				}
				foreach (SourceObject obj in accessors)
				{
					SciTextPositions poss = (obj.GetPositions());
					if (poss.StartOffset <= offset && poss.EndOffset >= offset)
					{
						return obj.ObjectAtPosition(level, offset);						
					}
				}
			}
			return this;
		}

		#region SciCompoundMember

		IEnumerable SciCompoundMember.Accessors
		{
			get
			{
				return this.accessors;
			}
		}

		bool SciCompoundMember.CanSetType(SciType value)
		{
			if (ReadOnly)
			{
				return false;
			}

			return true;
		}

		SciType SciCompoundMember.Type
		{
			get 
			{
				return type;
			}
			set
			{
				
				((SciType)type).SetText(SciModelAccess.Model.GetLanguageHelper(file.Language).ConvertToLanguageForm(value, ContainingScope));
			}
		}





		

		#endregion

		#region SciContainer

		///<summary>
		/// Returns true, if the specified object could be pasted into
		/// this container after OP_PASTE. The before parameter defines whether
		/// the pasting should be before or after the anchor object. Anchor object
		/// can up to the container be null, which means that the object should be added
		/// to the end.
		///</summary>
		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
		{
			// Accessors are fixed by the source, so nothing can be pasted into or added to this
			// container.
			return false;
		}

		///<summary>
		/// Adds the specified object into the container. For a text-based model,
		/// it involves moving some text. The specified object can also be a copy of an
		/// existing object.<br>
		/// Since the container does not explicitly contains objects, for example in a tree
		/// structure, you cannot use ObjectEnumeration.Find to verify that the object was
		/// successfully pasted. (This is why the ObjectEnumeration.Add method is not usually
		/// implemented.) <br>
		/// Use the AfterPaste event to find out whether the object was pasted. You should
		/// usually use the return value from this method rather than add your own objects to
		/// an ObjectEnumeration.
		///</summary>
		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
		{
			return null;
		}

		///<summary>
		/// An ObjectEnumeration containing all explicit members in the container. It reports the members
		/// in the textual order that they appear in the source, or -- in case of a visual control --
		/// in the visual order.
		///</summary>
		IEnumerable SciContainer.Objects
		{
			get 
			{
				return accessors;
			}
		}

		#endregion
		#region private utility
		
		private SciContainer AsSciContainer 
		{	
			get 
			{
				return this;
			}
		}

		internal SciCompoundMember AsSciCompoundMember
		{
			get 
			{
				return this;
			}
		}
				
		#endregion
	}
}
