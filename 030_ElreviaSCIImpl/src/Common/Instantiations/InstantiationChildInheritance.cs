/*
 * Presents an inheritance element from inside a template instantiation in terms of the
 * instantiating class. Most reads pass through to the wrapped element held by the base class. Type
 * parameters and the left side of a member access are rewrapped as InstantiationType objects tied
 * to this wrapper. When the referenced base is itself a template instantiation, a new
 * ClassInstantiation is built from its template and wrapped specialized parameter types.
 */
using System;
using Elrevia.SCI;
using System.Collections;

namespace Elrevia.SCI.Impl.Common.Instantiations

{
	using AlgUtil = Elrevia.SCI.Impl.Common.AlgUtil;



	internal class InstantiationChildInheritance: InstantiationChildElement, SciInheritance, Elrevia.SCI.Ext.SourceReferenceEx
	{
		internal InstantiationChildInheritance(SciClass owner, SciInheritance elemnt): base(owner,elemnt)
		{}

		/// <summary>
		/// Typed view of the wrapped element that the constructor passed to the base class.
		/// </summary>
		private SciInheritance Element {
			get { return (SciInheritance) element; }
		}

#region SciSourceReferenceUpdator Members

		#region Elrevia.SCI.Ext.SourceReferenceEx Members

		bool  Elrevia.SCI.Ext.SourceReferenceEx.UpdateNeeded
		{
			get { return true; }
		}

		IEnumerable Elrevia.SCI.Ext.SourceReferenceEx.Parameters
		{
			get 
			{ 
				// A null parameter list comes back as null, not as an empty sequence.
				if(((Elrevia.SCI.Ext.SourceReferenceEx)Element).Parameters==null)  return null;

				return AlgUtil.Map(((Elrevia.SCI.Ext.SourceReferenceEx)Element).Parameters,
					delegate(object o)
					{
						return InstantiationType.Create(this,(SciType)o);
					}
					);
			}
		}

		SciReference Elrevia.SCI.Ext.SourceReferenceEx.ReferenceName
		{
			get { return ((Elrevia.SCI.Ext.SourceReferenceEx)Element).ReferenceName;}
		}

		SciReference Elrevia.SCI.Ext.SourceReferenceEx.LeftSideOfMemeberAccess
		{
			get { return InstantiationType.Create(this,(SciType)((Elrevia.SCI.Ext.SourceReferenceEx)Element).LeftSideOfMemeberAccess); }
		}

		string Elrevia.SCI.Ext.SourceReferenceEx.ReferenceNamespaceAliaseQualifier
		{
			get { return null; }
		}

		#endregion



		
		SciClass SciInheritance.Inheritor
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		bool SciInheritance.Implementation
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}
		#endregion
		#region SciReference Members
		
		SciElement SciReference.ReferencedElement
		{
			get 
			{
				SciElement re=Element.ReferencedElement;
				// The kind picks the branch: a null target gives the void kind and so null, a
				// plain class is returned as is, and any SciTemplateInstantiation is rebuilt
				// below.
				SciTypeKind tk=re!=null?SciTypeKind.SciClassTypeKind:SciTypeKind.SciVoidTypeKind;
				if(re is SciTemplateInstantiation)
					tk=SciTypeKind.SciClassTemplateInstTypeKind;

				switch(tk)
				{
					case SciTypeKind.SciClassTypeKind:
						return re;
					case SciTypeKind.SciClassTemplateInstTypeKind:
					{
						SciClass template=(SciClass)((SciTemplateInstantiation)re).InstantiatedTemplate;
						// The containing class is tried first as a SciTemplateInstantiation, then
						// as a SciTemplateChildInstantiation; if it is neither, ci stays null and
						// is passed on as null.
						SciElement ci=template.ContainingClass as SciTemplateInstantiation;
						if(ci==null)
							ci=(SciElement)(template.ContainingClass as SciTemplateChildInstantiation);
						// the specialized parameters 
						ArrayList sp=new ArrayList();
						foreach(SciTemplateSpecializedParameter p in ((SciTemplateInstantiation)re).SpecializedParameters)
						{
							// Each wrapper is made before c exists, because c needs the finished
							// list in its constructor, so its owner can only be set afterwards.
							sp.Add(new TypeOnRE(InstantiationType.Create(null,owner,(SciType)p.Value)));
						}
						ClassInstantiation c=new ClassInstantiation(ci,(SciTemplate)template,sp);
						
						// after the creation of the class instantiation we have to set the owner!
						foreach(TypeOnRE tre in sp)
						{
							tre.SetOwner(c);
						}
						// A new ClassInstantiation is built on every read, so two reads give two
						// distinct objects.
						return c;
					}
					default:
						return null;
				}
			}
			set { throw new Exception("The method or operation is not implemented."); }
		}

		bool SciReference.CanSetReferencedElement(SciElement element)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		string SciReference.ReferenceText
		{
			get 
			{  
				// The text is passed through unchanged from the wrapped element.
				return Element.ReferenceText;
			}
			set { throw new Exception("The method or operation is not implemented."); }
		}

		bool SciReference.CanSetReferenceText(string text)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		SciObject SciReference.Owner
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		#endregion

		/// <summary>
		/// Casting to the interface is the only way to reach its explicitly implemented members
		/// from inside this class.
		/// </summary>
		private SciInheritance AsSciInheritance
		{
			get { return this; }
		}

		private SciReference AsSciReference
		{
			get { return this; }
		}
	}
}
