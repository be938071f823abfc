/*
 * Wraps one reflected parameter as a read-only SciParameter. The constructor captures the name, a
 * ClsTypeLib for the parameter type and a properties object. The SciVariable and SciElement
 * members then report these or fixed values: setters ignore input, the CanSet and CanMoveTo
 * methods return false, and the time stamp is taken from the owning element.
 */
using System.Reflection;
using System;

namespace Elrevia.SCI.Impl.MSIL
{
	[Serializable]
	internal class ClsParameterLib : ClsObjectLib, SciParameter
	{
		private SciElement _owner;
		private readonly string name;
		internal readonly SciType type;
		private readonly SciProperties prop;

		public ClsParameterLib(ClsObjectLibSite site, SciElement owner, ParameterInfo pi) : base(site)
		{
			_owner = owner;
			String parameterName = pi.Name;
			// Interning makes equal names share one string instance. A null reflected name stays
			// null.
			name = (parameterName != null ? string.Intern(parameterName) : null);
			// This parameter owns the type. ClsParameterListLib reads it through this internal
			// field to build signatures.
			type = new ClsTypeLib(Site, this, pi.ParameterType);
			prop = new ClsParameterPropertiesLib(this, pi);
		}
		
		/// <summary>
		/// In case of constructors and methods, this is the ClsMethodLib. For indexers it is the 
		/// ClsCompundMemberIndexerLib. Inn case of delegates, it is the ClsDelegateLib
		/// </summary>
		SciObject SciParameter.Owner 
		{
			get { return _owner; }
		}
		
		#region implementation of SciVariable

			SciType SciVariable.Type 
			{
				get { return type; }
				set {}
			}


			bool SciVariable.CanSetType(SciType type)
			{
				return false;
			}


			SciExpression SciVariable.InitialValue 
			{
				get { return null; }
				set {}
			}


			bool SciVariable.CanSetInitialValue(SciExpression expression)
			{
				return false;
			}
		#endregion


		#region implemtation of SciElement

		/// <summary>
		/// Returns only the parameter name, with no owner prefix, so it is null when the reflected
		/// name was null.
		/// </summary>
		public string QualifiedName 
		{
			get {return name;}
		}

		public SciElementKind Kind 
		{
			get {return SciElementKind.seVariable;}
		}

		SciTagList SciElement.TagList 
		{
			get { return null; }
		}

		SciProperties SciElement.SciProperties 
		{
			get { return prop; }
		}

		string SciElement.DeclarationText
		{
		    get { return null; }
		}

		bool SciElement.Deleted 
		{
		   	get { return false; }
		}	


		string SciElement.Name 
		{
			get { return this.name; }
			set { }
		}

		bool SciElement.CanSetName(string name)
		{
			return false;
		}

		long SciElement.TimeStamp
		{
			// Delegates to the owner, so a parameter reports the same time stamp as its method,
			// indexer or delegate.
			get { return _owner.TimeStamp; }
		}


		/// <summary>
		/// Parameters report no references to any visitor.
		/// </summary>
		void SciElement.VisitReferences(SciReferenceVisitor visitor)
		{
		   	return;
		}


		void SciElement.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
		{
		   	return;
		}


		void SciElement.VisitReferences( SciReferenceVisitor visitor, bool inDelarationsOnly)
		{
		   	return;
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
		
		
		/// <summary>
		/// These typed self-casts expose the explicitly implemented interface members.
		/// </summary>
		internal SciParameter AsSciParameter
		{
		    get
		    {
		        return this;
		    }
		}
		
		/// <summary>
		/// Returns interface SciElement as a member in order to make its members accessible 
		/// </summary>
		private SciElement AsSciElement
		{
		    get
		    {
		        return this;
		    }
		}
		
		/// <summary>
		/// Returns interface SciVariable as a member in order to make its members accessible 
		/// </summary>
		private SciVariable AsSciVariable
		{
		    get
		    {
		        return this;
		    }
		}
	}
}
