/*
 * Presents an instantiation of a function template, with its parameters, return type and property
 * accessors exposed through wrappers that refer back to the template. FunctionInstantiation caches
 * one parameter wrapper per template parameter. Its ParameterList views read that cache, so every
 * view returns the same wrapper objects. InstantiationChildProperty wraps a property of an
 * instantiated class and wraps each template accessor with itself as owner. Types are produced by
 * InstantiationType.Create with the wrapper passed as the first argument.
 */
using System;
using Elrevia.SCI;
using System.Collections;

namespace Elrevia.SCI.Impl.Common.Instantiations
{
	public class FunctionInstantiation : Instantiation, SciFunction, SciMember
	{
		/// <summary>
		/// Parameter wrappers keyed by template parameter, filled lazily by GetParameters.
		/// </summary>
		private Hashtable parameters = new Hashtable();
		public FunctionInstantiation(SciFunction template, IEnumerable params_) : base((SciTemplate)template, params_)
		{
		}
		private SciFunction TemplateAsFunction {get {return ((SciFunction)template);}}
		private SciMember TemplateAsMember {get {return ((SciMember)template);}}
		/// <summary>
		/// Uses the template member's signature in place of the base Name&lt;types&gt; form, so the
		/// qualified name becomes the containing class's qualified name plus that signature.
		/// </summary>
		protected override string GetSignature()
		{
			return TemplateAsMember.Signature;
		}
		protected override SciElement Owner
		{
			// Owner is the template's containing class; unlike class instantiations, this type
			// takes no explicit owner.
			get { return TemplateAsMember.ContainingClass;}
		}
		
		/// <summary>
		/// Maps each template parameter to its wrapper in template order, creating and caching one
		/// the first time, so repeated calls and every ParameterList view return the same objects.
		/// </summary>
		internal IEnumerable GetParameters()
		{
			return AlgUtil.Map(TemplateAsFunction.ParameterList.Parameters, delegate(object o)
			{
				SciParameter templateParameter = (SciParameter)o;
				SciParameter wrapper = (SciParameter)parameters[templateParameter];
				if (wrapper == null)
				{
					wrapper = new InstantiationChildParameter(this, templateParameter);
					parameters[templateParameter] = wrapper;
				}
				return wrapper;
			});
		}
		
		#region SciMember
		SciClass SciMember.ContainingClass
		{
			get { return (SciClass)Owner; }
		}
		string SciMember.Signature
		{
			get { return GetSignature(); }
		}
		SciMemberDefinition SciMember.Definition
		{
			get { throw new Exception("The method or operation is not implemented.");}
		}
		private SciFunction AsSciFunction { get { return this; }}
		private SciMember AsSciMember { get { return this; }}
		#endregion
		#region SciFunction
		SciThrowList SciFunction.ThrowList
		{
			get { return null; }
		}
		SciType SciFunction.ReturnType
		{
			// Each read creates a type from the template's return type with this instantiation
			// passed in; nothing is cached.
			get { return InstantiationType.Create(this, TemplateAsFunction.ReturnType); }
			set { throw new Exception("The method or operation is not implemented.");}
		}
		SciParameterList SciFunction.ParameterList
		{
			// A new list object on each read; it stores only this function and reads parameters
			// through GetParameters, so all views share one cache.
			get { return new ParameterList(this); }
		}
		bool SciFunction.StateCorrect
		{
			get { throw new Exception("The method or operation is not implemented.");}
		}
		bool SciFunction.CanSetReturnType(SciType value)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion
		#region SciRoutine members
		SciCodeBlock SciRoutine.Body
		{
			// An instantiation has no code of its own, so the body is null and CanSetBody refuses
			// a new one.
			get { return null; }
			set { throw new Exception("The method or operation is not implemented.");}
		}
		bool SciRoutine.CanSetBody(SciCodeBlock block)
		{
			return false;
		}
		#endregion
		
		/// <summary>
		/// Lightweight view over the function's parameters that exposes them both as a parameter
		/// list and as container objects.
		/// </summary>
		private class ParameterList : SciParameterList, SciContainer
		{
			private readonly FunctionInstantiation mi;
			internal ParameterList(FunctionInstantiation mi_)
			{
				mi = mi_;
			}
			
			private IEnumerable GetParameters()
			{
				return mi.GetParameters();
			}
			#region SciParameterList
			IEnumerable SciParameterList.Parameters
			{
				get { return GetParameters(); }
			}
			string SciParameterList.Text
			{
				get { throw new Exception("The method or operation is not implemented.");}
				set { throw new Exception("The method or operation is not implemented.");}
			}
			bool SciParameterList.CanSetText(string text)
			{
				return false;
			}
			#endregion
			#region SciContainer
			IEnumerable SciContainer.Objects
			{
				get { return GetParameters();}
			}
			SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
			{
				throw new Exception("The method or operation is not implemented.");
			}
			bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
			{
				return false;
			}
			private SciContainer AsSciContainer { get { return this; }}
			private SciParameterList AsSciParameterList { get { return this; }}
			#endregion

		}
	}

	/// <summary>
	/// Wraps a property of an instantiated class; its accessors are wrapped with this property as
	/// owner, so their qualified names extend this property's name.
	/// </summary>
	internal class InstantiationChildProperty : InstantiationChildMember, SciCompoundMember, SciContainer
	{
		private Hashtable childs = new Hashtable();

		internal InstantiationChildProperty(SciElement owner, SciCompoundMember element) : base(owner, element)
		{
		}
		
		private SciCompoundMember Element
		{
			get {return (SciCompoundMember)element;}
		}
		
		/// <summary>
		/// Builds a new list on each read, with one wrapper per template accessor in template
		/// order.
		/// </summary>
		private IEnumerable Childs
		{
			get 
			{
				ArrayList list = new ArrayList();
				foreach (SciAccessor o in Element.Accessors)
				{
					SciElement e = (SciElement)childs[o];
					if (e == null)
					{
						e = new InstantiationChildAccessor(this, o);
					}
					list.Add(e);
				}
				return list;
			}
		}
		#region SciCompoundMember members
		IEnumerable SciCompoundMember.Accessors
		{
			get { return Childs;}
		}
		SciType SciCompoundMember.Type
		{
			// On every read, the type is created from the template property's type with this
			// property passed in.
			get { return InstantiationType.Create(this, Element.Type);}
			set { throw new Exception("The method or operation is not implemented.");}
		}
		bool SciCompoundMember.CanSetType(SciType value)
		{
			return false;
		}
		#endregion
		#region SciContainer members
		IEnumerable SciContainer.Objects
		{
			get { return Childs; }
		}
		SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
		{
			return false;
		}
		#endregion
		internal SciContainer AsSciContainer { get { return this; }}
		internal SciCompoundMember AsSciCompoundMember { get { return this; }}
		
		/// <summary>
		/// Accessor wrapper whose owner is the enclosing property wrapper, which is why
		/// ContainingMember can cast owner to SciCompoundMember.
		/// </summary>
		private class InstantiationChildAccessor : InstantiationChildElement, SciAccessor
		{

			internal InstantiationChildAccessor(SciElement owner, SciAccessor element) : base(owner, element)
			{
			}
			#region SciAccessor members
			SciCompoundMember SciAccessor.ContainingMember
			{
				get { return (SciCompoundMember)owner; }
			}
			SciParameter SciAccessor.Parameter
			{
				// Accessors expose no parameter through this wrapper.
				get { return null; }
			}
			#endregion
			#region SciRoutine members
			SciCodeBlock SciRoutine.Body
			{
				get { return null; }
				set { throw new Exception("The method or operation is not implemented."); }
			}
			bool SciRoutine.CanSetBody(SciCodeBlock block)
			{
				return false;
			}
			#endregion
			private SciAccessor AsSciAccessor { get { return this; }}
		}
	}
}
