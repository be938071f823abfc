/*
 * Abstract base for members built from reflection that group accessors: properties, indexers and
 * events. It keeps the owning class and answers SciMember, SciContainer and SciObject queries from
 * it and from the accessors. Subclasses supply the accessor list, the type, and the two reflection
 * hooks that take the PropertyInfo or EventInfo as a plain object and cast it.
 */
using System;
using System.Reflection;

namespace Elrevia.SCI.Impl.MSIL
{

	[Serializable]
	internal abstract class ClsCompoundMemberLib : ClsElementLib, SciCompoundMember
	{

		#region Implementation SciMember

		SciClass SciMember.ContainingClass
		{
			get
			{
				return _owner;
			}
		}

		string SciMember.Signature
		{
			get
			{
				// The signature is the element name alone, with no parameter types.
				return AsSciElement.Name;
			}

		}


		SciMemberDefinition SciMember.Definition
		{
			get
			{
				return null;
			}
		}

		#endregion

		#region Implementation SciCompoundMember

		bool SciCompoundMember.CanSetType(SciType type)
		{
			return false;
		}

		#region SciCompoundMember specific methods
		/// <summary>
		/// Returns the method whose data describes the member, or null when none is found.
		/// </summary>
		internal abstract MethodInfo GetAccessorToReadProps(object o);
		/// <summary>
		/// Reports whether the member is its declaring type's default member.
		/// </summary>
		internal abstract bool IsDefault(object o);
		#endregion

		public abstract System.Collections.IEnumerable Accessors { get;}

		public abstract SciType Type { get;set;}

		#endregion

		#region Implementation SciContainer

		System.Collections.IEnumerable SciContainer.Objects
		{
			get
			{
				// The children of this container are its accessors, as listed by the subclass.
				return ((SciCompoundMember)this).Accessors;
			}
		}

		//don't need to override CanPaste, Paste since ClsClassLib does so 
		//and this object has no children so this method will not be called 
		//on this object.
		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
		{
			return null;
		}

		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
		{
			return false;
		}

		#endregion

		#region Implementation SciObject

		SciScope SciObject.ContainingScope
		{
			get
			{
				// The member's scope is its owning class.
				return AsSciCompoundMember.ContainingClass;
			}
		}

		#endregion

		#region Implementation SciElement

		bool SciElement.CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
		{
			return false;
		}

		SciElement SciElement.MoveTo(SciContainer targetContainer, SciObject anchor, bool before)
		{
			return null;
		}

		#endregion
		/// <summary>
		/// Set by the constructor; subclasses build qualified names from it.
		/// </summary>
		protected SciClass _owner;

		public ClsCompoundMemberLib(ClsObjectLibSite site, SciClass owner)
			: base(site)
		{
			_owner = owner;

		}

		#region Interface Casters
		private SciCompoundMember AsSciCompoundMember
		{
			get
			{
				return this;
			}
		}

		private SciElement AsSciElement
		{
			get
			{
				return this;
			}
		}

		private SciMember AsSciMember
		{
			get
			{
				return this;
			}
		}

		private SciContainer AsSciContainer
		{
			get
			{
				return this;
			}
		}
		#endregion
	}
}
