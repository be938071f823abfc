/*
 * Presents a reflected method or constructor as a SciMethod and SciTemplate. The constructor
 * computes every cached field from the MethodBase once, in order: template parameters, kind,
 * return type, name, properties, parameter list and signature, and last the qualified name, which
 * reads the name, kind and signature already built. After that the object only reports cached
 * values. Its setters ignore input and its CanSet methods return false.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections;

namespace Elrevia.SCI.Impl.MSIL
{
	[Serializable]
	internal class ClsMethodLib : ClsElementLib, SciMethod, SciTemplate
	{
		private ClsClassLib _owner;
		private ClsParameterListLib _parameterList;
		
		public ClsMethodLib(ClsObjectLibSite site, ClsClassLib owner, MethodBase mi) : base (site)
		{			
			_owner = owner;
			templataParams = CreateTemplateParameters(mi);
			kind = CreateKind(mi);
			type = CreateType(mi);
			name = CreateName(mi);			
			prop = new ClsMethodPropertiesLib(this, mi);
			_parameterList = createParameterList(mi);
			// Sig stays null until this runs, and both CreateQN and the Signature property read
			// it.
			_parameterList.CreateSignature();
			qualifiedName = CreateQN(mi);
		}

		private ClsMethodParameterListLib createParameterList(MethodBase mi)
		{
			return new ClsMethodParameterListLib(Site, this, mi);
		}
		
		/// <summary>
		/// Every parameter in the list gets the new site first, then the base class restores this
		/// element's own.
		/// </summary>
		internal override void RestoreSite(ClsObjectLibSite site)
		{
			foreach (ClsObjectLib importedEl in _parameterList.Params)
				importedEl.RestoreSite(site);
			
			base.RestoreSite(site);
		}


		private SciElementKind CreateKind(MethodBase mi)
		{
			MemberTypes m = mi.MemberType;
			if (m == MemberTypes.Constructor)
				return SciElementKind.seMethodConstructor;
			return SciElementKind.seMethod;	
		}
		
		
		/// <summary>
		/// Constructors get a void type. Any member type other than constructor or method yields
		/// null.
		/// </summary>
		private SciType CreateType(MethodBase mi)
		{
			switch (mi.MemberType)
			{
				case MemberTypes.Constructor:
					return new ClsTypeLib(Site, this, typeof(void));
				case MemberTypes.Method:
					return new ClsTypeLib(Site, this, ((MethodInfo) mi).ReturnType);
			}
			return null;
		}
		
		
		/// <summary>
		/// A constructor is named after its declaring type's simple name. Any '+' in the resulting
		/// name becomes '.'.
		/// </summary>
		private string CreateName(MethodBase mi)
		{
			string n;
			MemberTypes m = mi.MemberType;
			if (m == MemberTypes.Constructor)
			{
				n = mi.DeclaringType.Name;
			}
			else
			{
				n = mi.Name;
			}
			if (n != null)
				n = n.Replace("+", ".");
			return n;
		}
		
		private string CreateQN(MethodBase mi)
		{
			string qn;
			// Example: Foo(int, string) in a class qualified as N.C gives N.C.Foo(A,B), where A
			// and B are the parameter types' canonical texts.
			qn = _owner.GetQualifiedName() + "." + AsSciElement.Name + "(" + _parameterList.Sig + ")";
			// The suffix keeps a static constructor apart from a parameterless instance
			// constructor, which would otherwise produce the same text.
			if (SciElementKind.seMethodConstructor == AsSciElement.Kind && mi.IsStatic)
			{
				qn += "static";
			}
			return qn;	
		}

		/// <summary>
		/// Only generic methods yield entries, one per generic argument in order. For a generic
		/// method definition these are its type parameters. Non-generic methods get an empty list.
		/// </summary>
		private ArrayList CreateTemplateParameters(MethodBase myMethodInfo)
		{
			ArrayList results = new ArrayList();
			if (myMethodInfo.IsGenericMethod)
			{
				foreach(System.Type t in myMethodInfo.GetGenericArguments())
					
				{	TemplataParameter templateParameter = new TemplataParameter(Site,t,this);
					results.Add(templateParameter);
				}
			}
			return results;
		}
		
		/// implementation of SciMethod interface *******************************

		SciTemplateKind SciTemplate.TemplateKind
		{
			get { return SciTemplateKind.seGenericTemplateType; }
		}

		SciTemplateNonSpecializedParameterList SciTemplate.TemplateParameterList
		{
			get 
			{ 
				// A new wrapper is made on each access. Count and GetParameters read the cached
				// templataParams list directly.
				return new TemplateParemeterList(this); 
			}
		}
		
		class TemplateParemeterList : AbstractTemplateParameterList
			{
				private ClsMethodLib clsMethodLib;

				
				internal TemplateParemeterList(ClsMethodLib clsMethodLib_)
				{
					clsMethodLib = clsMethodLib_;
				}
																
				public override int Count 
				{
					get 
					{
						return clsMethodLib.templataParams.Count;
					}
				}
				
				protected override IEnumerable GetParameters()
				{
					return clsMethodLib.templataParams;
				}
				
			}

		SciTemplateParameterConstraintsList SciTemplate.Constraints
		{
			get { return new ConstraintList(); }  //empty to begin with
		}

		SciClass SciMember.ContainingClass
		{
			get { return _owner; }
		}

		string SciMember.Signature
		{
			// This is the qualified name without the owner prefix and without the static suffix.
			get { return AsSciElement.Name + '(' + _parameterList.Sig + ')'; }
		}

		SciMemberDefinition SciMember.Definition
		{
			get { return null; }
		}

		SciType SciFunction.ReturnType
		{
			get { return type; }
			set {}
		}

		SciParameterList SciFunction.ParameterList
		{
			get { return _parameterList; }
		}

		SciCodeBlock SciRoutine.Body
		{
			get { return null; }
			set {}
		}

		bool SciFunction.StateCorrect
		{
			get
			{
				return true;
			}
		}

		SciThrowList SciFunction.ThrowList
		{
			get { return null; }
		}

		bool SciFunction.CanSetReturnType(SciType value)
		{
			return false;
		}

		bool SciRoutine.CanSetBody(SciCodeBlock value)
		{
			return false;
		}

		public override string Name
		{
			get 
			{
				return name; 
			}
			// The value is ignored, so the name stays as CreateName produced it.
			set {}
		}

		public override SciElementKind Kind
		{
			get { return kind; }
		}

		/// implements SciElement.SciProperties indirectly
		SciProperties SciElement.SciProperties
		{
			get { return prop; }
		}

		public override string GetQualifiedName()
		{
			return qualifiedName;
		}
		
		/// <summary>
		/// These self-casts reach explicitly implemented interface members from inside the class,
		/// as CreateQN does with Name and Kind.
		/// </summary>
		private SciElement AsSciElement
		{
			get
			{
				return this;
			}
		}
		private SciFunction AsSciFunction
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
		private SciTemplate AsSciTemplate
		{
			get
			{
				return this;
			}
		}
		
		/// <summary>
		/// Each of these is assigned once in the constructor.
		/// </summary>
		private readonly SciElementKind kind;
		private readonly SciType type;
		private readonly string name;
		private readonly string qualifiedName;
		private readonly SciProperties prop;
		private readonly ArrayList templataParams;
	}
}
