/*
 * Represents one base class or interface of a reflected class as a read-only inheritance
 * reference. The constructor records the referenced type's qualified name and assembly and, for a
 * generic type, its type arguments; most other members delegate to the owning inheritance list and
 * its inheritor class. The referenced class is looked up on each access, first in the inheritor's
 * own project and then across other libraries, and a generic reference is wrapped in a class
 * instantiation with the stored arguments. Editing operations refuse or do nothing.
 */
namespace Elrevia.SCI.Impl.MSIL
{
	using System;
	using System.Reflection;
	using Elrevia.SCI;
	using Elrevia.SCI.Impl.Common.Instantiations;
	using System.Collections.Generic;

	/// <summary>
	/// Summary description for ClsInheritanceLib.
	/// </summary>
	/// 

	[Serializable]
	internal class ClsInheritanceLib : SciInheritance
	{

		/// <summary>
		/// The owner must be assigned first, because the project lookup on the next line goes
		/// through Owner, which is the list's inheritor.
		/// </summary>
		public ClsInheritanceLib(ClsInheritanceListLib owner, Type t)
		{
			_owner = owner;
			ClsObjectLibSite site = (ClsObjectLibSite)AsSciInheritance.Owner.Project;
			Type baseType;
			// Example: for List<Foo> the kind becomes Instantiation, parameters holds one type for
			// Foo, and the name is taken from the open definition List`1 rather than the closed
			// type.
			if (t.IsGenericType)
			{
				kind = SciTypeKind.Instantiation;
				foreach (Type arg in t.GetGenericArguments())
				{
					ClsTypeLib param = new ClsTypeLib(site, this, arg);
					parameters.Add(param);
				}
				baseType = t.GetGenericTypeDefinition();
			}
			else
			{
				kind = SciTypeKind.NamedReference;
				baseType = t;
			}
			qualifiedName = site.QuailifiedNameOf(baseType);
			// The full assembly name later lets the cross-library search check first a project
			// whose name equals the part before the first comma.
			assemblyFullName = t.Assembly.FullName;
		}

		private SciInheritance AsSciInheritance
		{
			get
			{
				return this;
			}
		}
		private SciObject AsSciObject
		{
			get
			{
				return this;
			}
		}


		/// <summary>
		/// Not serialized; the UserData getter recreates it on first access after deserialization.
		/// </summary>
		[NonSerialized]
		private UserDataImpl _clsUserData;
		private ClsInheritanceListLib _owner;
		#region delegated SciInheritance members

		SciClass SciInheritance.Inheritor
		{
			get
			{
				return _owner.Inheritor;
			}
		}

		bool SciInheritance.Implementation
		{
			get
			{
				return _owner.Implementation;
			}
		}

		#endregion

		#region delegated SciReference members

		/// <summary>
		/// Resolved on every read; nothing is cached.
		/// </summary>
		SciElement SciReference.ReferencedElement
		{
			get
			{

				ClsObjectLibSite containingProject = (ClsObjectLibSite)AsSciInheritance.Owner.Project;
				ClrQn thisClassQn = qualifiedName.BaseType;

				// A miss in the inheritor's own project falls back to ClsLibrarian, which searches
				// the dependencies of projects that depend on this one, checking a project whose
				// name matches the assembly first.
				SciClass result = (SciClass) containingProject.FindLibClass(thisClassQn);
				if (result == null)
				{
					SciProject project;
					if (AsSciReference.Owner != null)
						project = AsSciReference.Owner.Project;
					else
						project = AsSciReference.Project;
					result = ClsLibrarian.Instance.FindClassInAllLibs(
						thisClassQn, project, assemblyFullName);
				}
				// A generic reference returns a new instantiation of the found class, cast to a
				// template, with the stored type arguments.
				if (kind == SciTypeKind.Instantiation)
				{
					return new ClassInstantiation(null, (SciTemplate)result, parameters);
				}
				else
				{
					return result;
				}
			}
			set
			{
			}
		}

		bool SciReference.CanSetReferencedElement(SciElement element)
		{
			return false;
		}

		string SciReference.ReferenceText
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		bool SciReference.CanSetReferenceText(string text)
		{
			return false;
		}

		/// <summary>
		/// The owner of this reference is the inheriting class, reached through the inheritance
		/// list.
		/// </summary>
		SciObject SciReference.Owner
		{
			get
			{
				return AsSciInheritance.Inheritor;
			}
		}

		#endregion

		#region delegated SciObject members

		SciProject SciObject.Project
		{
			get
			{
				return AsSciReference.Owner.Project;
			}
		}

		string SciObject.Language
		{
			get
			{
				return AsSciInheritance.Inheritor.Language;
			}
		}

		SciFile SciObject.ContainingFile
		{
			get
			{
				return AsSciInheritance.Inheritor.ContainingFile;
			}
		}

		SciScope SciObject.ContainingScope
		{
			get
			{
				return AsSciInheritance.Inheritor.ContainingScope;
			}
		}

		SciTextPositions SciObject.Positions
		{
			get
			{
				return new SciTextPositions();
			}
		}

		string SciObject.GetText()
		{
			return null;
		}

		bool SciObject.ReadOnly
		{
			get
			{
				return AsSciInheritance.Inheritor.ReadOnly;
			}
		}

		/// <summary>
		/// Created on first access and kept for the lifetime of this object.
		/// </summary>
		SciUserData SciObject.UserData
		{
			get
			{
				if (_clsUserData == null)
					_clsUserData = new UserDataImpl();
				return _clsUserData;
			}
		}

		SciObject SciObject.Copy()
		{
			return null;
		}

		SciObject SciObject.Cut()
		{
			return null;
		}

		bool SciObject.CanCut()
		{
			return false;
		}

		void SciObject.Delete()
		{
		}

		bool SciObject.CanDelete()
		{
			return false;
		}

		SciObject SciObject.Replace(SciObject newObj)
		{
			return null;
		}

		bool SciObject.CanReplace(SciObject newObj)
		{
			return false;
		}

		#endregion
		
		#region delegated SciElement members

		SciElementKind SciElement.Kind
		{
			get
			{
				return SciElementKind.Inheritance;
			}
		}

		/// <summary>
		/// Uses the resolved element's qualified name when lookup succeeds, otherwise the stored
		/// name; e.g. class "N.C" with a resolved "System.Object" gives "N.C:System.Object". Each
		/// call triggers a full lookup.
		/// </summary>
		string SciElement.QualifiedName
		{
			get
			{
				SciClass inheritor = AsSciInheritance.Inheritor;
				SciElement referencedElement = AsSciReference.ReferencedElement;

				if (referencedElement != null) 
				{
					return inheritor.QualifiedName + SEPARATOR + referencedElement.QualifiedName;
				}

				return inheritor.QualifiedName + SEPARATOR + qualifiedName.SciQn;
			}
		}

		/// <summary>
		/// A new tag list object is returned on each access.
		/// </summary>
		SciTagList SciElement.TagList
		{
			get
			{
				return new ClsTagListLib();
			}
		}

		SciProperties SciElement.SciProperties
		{
			get
			{
				return null;
			}
		}

		string SciElement.DeclarationText
		{
			get
			{
				return AsSciObject.GetText();
			}
		}

		bool SciElement.Deleted
		{
			get
			{
				return false;
			}
		}

		long SciElement.TimeStamp
		{
			get
			{
				return 0;
			}
		}

		void SciElement.VisitReferences(SciReferenceVisitor visitor)
		{
		}

		void SciElement.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
		{
		}

		void SciElement.VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly)
		{
		}

		/// <summary>
		/// An inheritance has no name of its own; the setter ignores values and CanSetName refuses
		/// all.
		/// </summary>
		string SciElement.Name
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		bool SciElement.CanSetName(string name)
		{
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
			get
			{
				return false;
			}
		}

		#endregion

		private SciReference AsSciReference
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

		
		/// <summary>
		/// Joins the inheritor's name and the inherited name in QualifiedName.
		/// </summary>
		private const string SEPARATOR = ":";

		#region data members
		/// <summary>
		/// Name of the non-generic type or of the open generic definition, set once in the
		/// constructor.
		/// </summary>
		private readonly ClrQn qualifiedName;
		private readonly string assemblyFullName;
		private SciTypeKind kind;
		/// <summary>
		/// Type arguments in declaration order; stays empty for a non-generic reference.
		/// </summary>
		private List<SciType> parameters = new List<SciType>();
		#endregion
	}
}
