/*
 * Supplies the shared base for instantiation wrappers. ObjectImpl answers the SciObject queries
 * for language, project, file and scope by forwarding them to the object a subclass names as
 * CorrespondingObject. Text and positions come back empty, and user data is kept locally on the
 * wrapper. Instantiation adds a template and a list of type arguments, builds the qualified name
 * from an owner supplied by the subclass and a signature of the form Name<A,B>, and uses that name
 * for equality and hashing. SpecializedParameter pairs each template parameter with the type
 * argument in the same position.
 */
using System;
using Elrevia.SCI;
using System.Collections;
using System.Text;

namespace Elrevia.SCI.Impl.Common.Instantiations
{
	/// <summary>
	/// Base for wrappers that take their language, project, file and scope from another SciObject,
	/// the one named by CorrespondingObject.
	/// </summary>
	public abstract class ObjectImpl : SciObject
	{
		/// <summary>
		/// Created on first access to UserData and then reused, so data attached to a wrapper stays
		/// with that wrapper object rather than with the template.
		/// </summary>
		private UserData userData;
		#region SciObject member definitions
			protected abstract SciObject CorrespondingObject { get; }
			string SciObject.Language
			{
				get { return CorrespondingObject.Language; }
			}
			SciProject SciObject.Project
			{
				get { return CorrespondingObject.Project; }
			}
			SciFile SciObject.ContainingFile
			{
				get { return CorrespondingObject.ContainingFile; }
			}
			SciScope SciObject.ContainingScope
			{
				get { return CorrespondingObject.ContainingScope;}
			}
			SciTextPositions SciObject.Positions
			{
				// Wrappers occupy no source text, so positions are empty and GetText returns an
				// empty string.
				get { return new SciTextPositions();}
			}
			string SciObject.GetText()
			{
				return String.Empty;
			}
			bool SciObject.ReadOnly
			{
				get { throw new Exception("The method or operation is not implemented.");}
			}
			SciUserData SciObject.UserData
			{
				get 
					{
						if (userData == null)
							userData = new UserData();
						return userData;
					}
			}
			SciObject SciObject.Copy()
			{
				throw new Exception("The method or operation is not implemented.");
			}
			SciObject SciObject.Cut()
			{
				throw new Exception("The method or operation is not implemented.");
			}
			bool SciObject.CanCut()
			{
				throw new Exception("The method or operation is not implemented.");}
			void SciObject.Delete()
			{
				throw new Exception("The method or operation is not implemented.");
			}
			bool SciObject.CanDelete()
			{
				throw new Exception("The method or operation is not implemented.");
			}
			SciObject SciObject.Replace(SciObject newObj)
			{
				throw new Exception("The method or operation is not implemented.");
			}
			bool SciObject.CanReplace(SciObject newObj)
			{
				throw new Exception("The method or operation is not implemented.");
			}
			private SciObject AsSciObject { get { return this; }}
		#endregion

	}

	/// <summary>
	/// Subclasses must supply Owner and may override GetSignature; any override changes equality
	/// and hashing as well.
	/// </summary>
	public abstract class Instantiation : ObjectImpl, SciTemplateInstantiation, SciElement
	{
		/// <summary>
		/// Template being instantiated; it is also the CorrespondingObject, so project, file and
		/// scope come from it.
		/// </summary>
		protected readonly SciTemplate template;
		/// <summary>
		/// Type arguments after Convert; GetTPSignature and SpecializedParameters both iterate them
		/// in order.
		/// </summary>
		private IEnumerable paramseters;

		public Instantiation(SciTemplate template_, IEnumerable params_)
		{
			template = template_;
			paramseters = Convert(params_);
		}
		protected override SciObject CorrespondingObject
		{
			get { return template;}
		}
		/// <summary>
		/// Wraps every argument in a TypeOnRE owned by this instantiation; each element must be a
		/// SciType or the cast throws InvalidCastException.
		/// </summary>
		protected IEnumerable Convert(IEnumerable params_)
		{
			return AlgUtil.Map(params_, delegate(object o)
				{
					TypeOnRE re = new TypeOnRE((SciType)o);
					re.SetOwner(this);
					return re;
				}
			);
		}
		/// <summary>
		/// Equality is by qualified name, so two separately built instantiations of the same
		/// template, with the same argument texts under the same owner, are equal; GetHashCode
		/// hashes the same string.
		/// </summary>
		public override bool Equals(object obj)
		{
			Instantiation v = obj as Instantiation;
			return v != null && v.GetQN().Equals(GetQN());
		}
		public override int GetHashCode()
		{
			return GetQN().GetHashCode();
		}
		/// <summary>
		/// Joins the owner's qualified name, a dot and the signature, and drops the dot when the
		/// owner name is empty. With owner N, template List and arguments whose canonical texts are
		/// A and B, the result is N.List&lt;A,B&gt;; with an empty owner name it is
		/// List&lt;A,B&gt;. Owner is read on every call, so it must not be null.
		/// </summary>
		private string GetQN()
		{
			string owner = Owner.QualifiedName;
			if (owner.Length == 0)
				return GetSignature();
			return owner + "." + GetSignature();
		}
		private SciScope ContainingScope
		{
			get { return template.ContainingScope; }
		}
		protected virtual string GetSignature()
		{
			return template.Name + "<" + GetTPSignature() + ">";
		}
		/// <summary>
		/// Joins canonical texts with commas and no spaces, adding a comma before every argument
		/// but the first; with no arguments this gives an empty string, and the signature becomes
		/// Name&lt;&gt;.
		/// </summary>
		protected string GetTPSignature()
		{
			StringBuilder sb = new StringBuilder();
			foreach (SciType type in paramseters)
			{
				if (sb.Length > 0) 
					sb.Append(',');
				sb.Append(type.GetCanonicalText());
			}
			return sb.ToString();
		}
		#region SciTemplateInstantiation
		SciTemplate SciTemplateInstantiation.InstantiatedTemplate
		{
			get { return template; }
		}
		/// <summary>
		/// Pairs type arguments with template parameters by position and stops at the shorter
		/// sequence, so two arguments against three parameters give two entries. A fresh list is
		/// built on each read, and each template parameter must be a
		/// SciTemplateNonSpecializedParameter or the cast throws.
		/// </summary>
		System.Collections.IEnumerable SciTemplateInstantiation.SpecializedParameters
		{
			get 
			{
				ArrayList list = new ArrayList();
				IEnumerator typeEnum = paramseters.GetEnumerator();
				IEnumerator templateEnum = template.TemplateParameterList.Parameters.GetEnumerator();
				while (typeEnum.MoveNext() && templateEnum.MoveNext()) 
				{
					SpecializedParameter sp = new SpecializedParameter((SciTemplateNonSpecializedParameter)templateEnum.Current, (SciType)typeEnum.Current, this);
					list.Add(sp);
				}
				return list;
			}
		}
		#endregion
		#region SciElement
		protected abstract SciElement Owner { get; }
		string SciElement.QualifiedName
		{
			get { return GetQN();}
		}
		SciElementKind SciElement.Kind
		{
			get { return template.Kind;}
		}
		string SciElement.Name
		{
			get { return template.Name; }
			set { throw new Exception("The method or operation is not implemented.");}
		}
		SciTagList SciElement.TagList
		{
			get { throw new Exception("The method or operation is not implemented.");}
		}
		SciProperties SciElement.SciProperties
		{
			// Builds a new properties object over the template on every read.
			get { return new InstantiationProperties(template); }
		}
		string SciElement.DeclarationText
		{
			get { throw new Exception("The method or operation is not implemented.");}
		}
		bool SciElement.Deleted
		{
			get { return false;}
		}
		long SciElement.TimeStamp
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}
		void SciElement.VisitReferences(SciReferenceVisitor visitor)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		void SciElement.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		void SciElement.VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		bool SciElement.CanSetName(string name)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		bool SciElement.CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		SciElement SciElement.MoveTo(SciContainer targetContainer, SciObject anchor, bool before)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		bool SciElement.IsPersistent
		{
			get {return true;}
		}
		private SciTemplateInstantiation AsSciTemplateInstantiation {get {return this;}}
		private SciElement AsSciElement {get {return this;}}
		#endregion

		#region SpecializedParameter class
		/// <summary>
		/// One template parameter bound to its type argument: the name comes from the template
		/// parameter, and project, file and scope queries go through the owning instantiation.
		/// </summary>
		private class SpecializedParameter : SciTemplateSpecializedParameter
		{
			private readonly SciType type;
			private readonly SciTemplateInstantiation instantiation;
			private readonly SciTemplateNonSpecializedParameter p;
			internal SpecializedParameter(SciTemplateNonSpecializedParameter p_, SciType type_, SciTemplateInstantiation instantiation_)
			{
				type = type_;
				instantiation = instantiation_;
				p = p_;
			}
			SciObject SciTemplateSpecializedParameter.Value
			{
				// Value is the type argument as wrapped by Convert.
				get {return type;}
			}
			string SciTemplateSpecializedParameter.Name
			{
				get {return p.Name;}
			}
			SciTemplateInstantiation SciTemplateSpecializedParameter.Owner
			{
				get { return instantiation; }
			}
			SciTemplateNonSpecializedParameter SciTemplateSpecializedParameter.NonSpecializedParameter
			{
				get { return p; }
			}
			#region SciObject
			string SciObject.Language
			{
				get {throw new Exception("The method or operation is not implemented.");}
			}
			SciProject SciObject.Project
			{
				get { return instantiation.Project; }
			}
			SciFile SciObject.ContainingFile
			{
				get { return instantiation.ContainingFile; }
			}
			SciScope SciObject.ContainingScope
			{
				get { return instantiation.ContainingScope;}
			}
			SciTextPositions SciObject.Positions { get { throw new Exception("The method or operation is not implemented."); } }
			string SciObject.GetText()
			{
				throw new Exception("The method or operation is not implemented.");
			}
			bool SciObject.ReadOnly
			{
				get { throw new Exception("The method or operation is not implemented.");}
			}
			SciUserData SciObject.UserData { get { throw new Exception("The method or operation is not implemented."); } }
			SciObject SciObject.Copy()
			{
				throw new Exception("The method or operation is not implemented.");
			}
			SciObject SciObject.Cut()
			{
				throw new Exception("The method or operation is not implemented.");
			}
			bool SciObject.CanCut()
			{
				throw new Exception("The method or operation is not implemented.");}
			void SciObject.Delete()
			{
				throw new Exception("The method or operation is not implemented.");
			}
			bool SciObject.CanDelete()
			{
				throw new Exception("The method or operation is not implemented.");
			}
			SciObject SciObject.Replace(SciObject newObj)
			{
				throw new Exception("The method or operation is not implemented.");
			}
			bool SciObject.CanReplace(SciObject newObj)
			{
				throw new Exception("The method or operation is not implemented.");
			}
			private SciObject AsSciObject { get { return this; }}
			private SciTemplateSpecializedParameter AsSciTemplateSpecializedParameter {get { return this; }}
			#endregion
		}
		#endregion
	}
}
