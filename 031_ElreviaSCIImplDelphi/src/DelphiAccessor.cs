/*
 * Models one read or write accessor clause of a Delphi property as a source element that also acts
 * as a reference to the field, method or property it names. Each operation opens the file updater,
 * re-parses the relevant syntax node and reads offsets from it. Deletion cuts the clause's text
 * span, and ReferenceText reads or replaces the node's text. Name resolution builds call
 * signatures from the owning property and searches the owner's containing class, then each class's
 * first base class. Element properties and the referenced element cannot be changed through this
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Node=Elrevia.Delphi.Node;

namespace Elrevia.SCI.Impl.Delphi
{
	[Serializable]
	public class DelphiAccessor : SourceAccessor, SciReference, SciObject
	{
		public DelphiAccessor(SourceFile file, SourceObject owner, SciElementKind kind)
			:
			base(file, owner, kind)
		{	}
		
		protected sealed override void doDelete()
		{
			using(IFileUpdater updater = file.GetUpdater())
			{
				// Owner must parse to a property node; any other node makes this cast throw.
				Elrevia.Delphi.PropertyNode prop = (Elrevia.Delphi.PropertyNode)NewParserHelper.Convert(updater.Get(Owner)) ;
				int start	= -1, 
					end		= -1 ;
				Elrevia.Delphi.Node read,
									write ;
				// Each case picks the text span [start, end) to delete. For "read FX write SetX",
				// ReadAccessor removes "read FX " and leaves "write SetX".
				switch(Kind)
				{
					case SciElementKind.ReadAccessor:
						read = AlgUtil.Find<Elrevia.Delphi.Node>(prop.specifiers.keywords,
							delegate(Elrevia.Delphi.Node n)
							{
								return n.kind == Elrevia.Delphi.Node.Kind.read ;
							}) ;
						start = read.startLoc ;
						try
						{
							write = AlgUtil.Find<Elrevia.Delphi.Node>(prop.specifiers.keywords,
								delegate(Elrevia.Delphi.Node n)
								{
									return n.kind == Elrevia.Delphi.Node.Kind.write ;
								});
						}
						catch
						{ write = null; } //some properties have read and no write, and then keywords.Find would throw an exception
						// With no write clause, the span ends at the read identifier, so trailing
						// text after it stays.
						if(null != write)
							end = write.startLoc ;
						else
							end = prop.specifiers.readIdent.endLoc ;
						break ;
					// Starting at the end of the read identifier also removes the whitespace
					// before "write". For "read FX write SetX" this removes " write SetX". Without
					// a read identifier, the span starts at the write keyword.
					case SciElementKind.WriteAccessor:
						Elrevia.Delphi.Node readIdent = prop.specifiers.readIdent;
						if(readIdent != null)
						{
							start = readIdent.endLoc ;
						}
						else
						{
							write = AlgUtil.Find<Elrevia.Delphi.Node>(prop.specifiers.keywords,
								delegate(Elrevia.Delphi.Node n)
								{
									return n.kind == Elrevia.Delphi.Node.Kind.write ;
								});
							start = write.startLoc ;
						}
						end = prop.specifiers.writeIdent.endLoc ;
						break ;
					default:
						// Other kinds make no text change.
						return ;
				}
				updater.Replace(start, end, string.Empty) ;
			}
		}

		internal string ReferencedName
		{
			get
			{
				Elrevia.Delphi.Node node ;
				using(IFileUpdater updater = file.GetUpdater())
				{
					node = NewParserHelper.Convert(updater.Get(this)) ;
					// A plain value yields its own name, and a member reference yields the name of
					// its left operand. Any other node yields an empty string, which makes
					// GetReferencedMember return null.
					switch(node.kind)
					{
						case Node.Kind.value :
							return Node.NameOf(node) ;
						case Node.Kind.valueMbrRef :
							return Node.NameOf(((Elrevia.Delphi.BinaryOp)node).left) ;
						default :
							return string.Empty ;
					}
				}
			}
		}
		internal string ReferenceText
		{
			get
			{
				using(IFileUpdater updater = file.GetUpdater())
				{
					Node node = NewParserHelper.Convert(updater.Get(this)) ;
					// A constant-expression wrapper is unwrapped so only the inner expression's
					// text is returned. The setter below replaces the whole node's span without
					// unwrapping.
					if(node.kind == Node.Kind.constExpr)
						node = ((Elrevia.Delphi.ConstExprNode)node).node ;
					return updater.FileText.Substring(node.startLoc, node.endLoc-node.startLoc) ;
				}

			}
			set
			{
				using(IFileUpdater updater = file.GetUpdater())
				{
					Node node = NewParserHelper.Convert(updater.Get(this)) ;
					updater.Replace(node.startLoc, node.endLoc, value) ;
				}
			}
		}
		
		protected override void Visit(SciReferenceVisitor visitor, bool inDelarationsOnly)
		{
			base.Visit(visitor, inDelarationsOnly) ;
			if(!inDelarationsOnly)
			{
				Node node = null ;
				using(IFileUpdater updater = file.GetUpdater())
				{
					// The updater is disposed before the expression is built and visited. Only
					// constant-expression nodes have references to visit.
					node	= NewParserHelper.Convert(updater.Get(this)) as Elrevia.Delphi.ConstExprNode;
				}
				if (node != null)
				{
					SciExpression exp = ElementFactory.CreateExpression(node, file, (SciCompoundMember)Owner) ;
					if (exp != null)
						exp.VisitReferences(visitor) ;
				}
			}
		}
		internal string GetParamsSignature(bool byref)
		{
			SciDelphiHelper helper = (SciDelphiHelper)((SciProject)file.project).GetLanguageHelper() ;
			// Index parameters come only from a DelphiProperty owner. A read accessor gets
			// "(params)". A write accessor adds the property's qualified type as a last parameter,
			// with a "ref@" prefix when byref is true.
			string paramStr = ((Owner is DelphiProperty)? ((DelphiProperty)Owner).GetParametersSignature() : string.Empty) ;
			switch(Kind)
			{
				case SciElementKind.ReadAccessor :
					return "(" + paramStr + ")" ;
				case SciElementKind.WriteAccessor :
					if(paramStr.Length > 0)
						paramStr += "," ;
					return "(" + paramStr + (byref? "ref@":string.Empty)
										  + helper.GetQualifiedTypeText(((SciCompoundMember)Owner).Type, null)
										  + ")" ;
				default :
					return string.Empty ;
			}
		}
		internal SourceMember GetReferencedMember()
		{
			string name = ReferencedName ;
			return GetReferencedMember(((SciCompoundMember)Owner).ContainingClass,
									   name,
									   name + GetParamsSignature(false),
									   name + GetParamsSignature(true)) ;
		}
		
		private static SourceMember GetReferencedMember(SciClass cls, string name, string signature, string signature2)
		{
			// An empty name means the node kind was not recognised, so nothing is matched.
			if(name.Length == 0)
				return null ;
			foreach(SciMember member in cls.Members)
			{
				// Fields match on name alone and ignore case. Methods and properties must match
				// either signature variant, also ignoring case. The first match in member order
				// wins.
				if(member.Kind == SciElementKind.Field && string.Compare(member.Name, name, true) == 0)
					return member as SourceField ;
				if((member.Kind == SciElementKind.Method ||
					member.Kind == SciElementKind.Property) &&
				   (string.Compare(member.Signature, signature, true) == 0 ||
					string.Compare(member.Signature, signature2, true) == 0))
					return member as SourceMethod ;
			}
			return null ;
		}
		internal bool inParentImplementation()
		{
			// True when the name resolves to a member somewhere in the owner's class chain.
			SciElement elem = AsSciReference.ReferencedElement ;
			return null != elem;
		}
		/// <summary>
		/// No element properties are readable or writable, and the set and clear operations below
		/// do nothing.
		/// </summary>
		protected override SciPropertiesAsFlags GetReadible()
		{
			return 0 ;
		}
		protected override SciPropertiesAsFlags GetWritable()
		{
			return 0 ;
		}
		protected override bool doCanSetProperty(Elrevia.SCI.SciProperty p)
		{
			return false ;
		}
		protected override bool doCanClearProperty(Elrevia.SCI.SciProperty p)
		{
			return false ;
		}
		protected override void doSetProperty(Elrevia.SCI.SciProperty p)
		{

		}
		public override void doClearProperty(Elrevia.SCI.SciProperty p)
		{

		}
		#region SciReference Members

		private SciReference AsSciReference
		{
			get
			{
				return this;
			}
		}
		SciElement SciReference.ReferencedElement
		{
			get
			{
				string				 name = ReferencedName ;
				string				 signature = name + GetParamsSignature(false) ;
				string				 signature2 = name + GetParamsSignature(true) ;
				SourceMember		 found = null ;
				SciClass			 cls = ((SciCompoundMember)Owner).ContainingClass ;
				System.Collections.ArrayList checkedClasses = new System.Collections.ArrayList() ;
				// Walks from the containing class through first base classes. checkedClasses stops
				// the walk if a class repeats in a cyclic chain, and a null class ends it.
				while(found == null)
				{
					if(cls == null || checkedClasses.IndexOf(cls) >= 0)
						break ;
					checkedClasses.Add(cls) ;
					found = GetReferencedMember(cls, name, signature, signature2) ;
					cls = GetExtends(cls) ;
				}
				return found;
		}
			set
			{

			}

		}

		/// <summary>
		/// Only the first inheritance entry is followed, and null is returned when it is not a
		/// class.
		/// </summary>
		private static SciClass GetExtends(SciClass cls)
		{
			SciInheritanceList list = cls.ExtendsList ;
			if(list != null)
			{
				IEnumerator enumer = list.Inheritences.GetEnumerator();
				if (enumer.MoveNext())
				{
					SciInheritance i = enumer.Current as SciInheritance ;
					return i.ReferencedElement as SciClass;
				}
			}
			return null ;
		}

		bool SciReference.CanSetReferencedElement(SciElement element)
		{
			return false ; // No known use case
		}

		string SciReference.ReferenceText
		{
			get
			{
				return this.ReferenceText ;
			}
			set
			{
				this.ReferenceText = value ;
			}

		}

		bool SciReference.CanSetReferenceText(string text)
		{
			// A new reference text is accepted only when the parser accepts it as an identifier.
			return NewParserHelper.IsValidId(text) ;
		}

		SciObject SciReference.Owner
		{
			get
			{
				return this.Owner ;
			}
		}

		#endregion
		public override Elrevia.SCI.SciCodeBlock GetBody()
		{
			return null;
		}
		protected override SourceAccessorParameter GetParameter()
		{
			return null ;
		}
		public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
		{
			// Whatever the level and offset, the accessor itself is returned and no inner node is
			// looked up.
			return this ;
		}

		protected override void SetBody(Elrevia.SCI.SciCodeBlock newBody)
		{
		}
   }
}
