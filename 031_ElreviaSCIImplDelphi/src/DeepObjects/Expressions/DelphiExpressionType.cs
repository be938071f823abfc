/*
 * Wraps a reference to a type name so that it acts as an expression, a type, a source reference
 * and a reference. The referenced SciType is resolved lazily through ReferencedType, either from a
 * stored qualified name (deserialization constructor) or from a parser node via symbol lookup and
 * NewResolver, and is cached once it is found. The SciType and SciReference members mostly forward
 * to that resolved type, falling back to fixed answers (empty text, false, null, Simple, rank 0)
 * when it cannot be resolved. Setting text or the referenced element does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Elrevia.Delphi;
using Elrevia.SCI.Ext;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi.DeepObjects.DeepResolver;
using Elrevia.SCI.Impl.Delphi.resolver;
using Elrevia.Studio.Delphi.STAPI;


namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions
{
	/// <summary>
	/// Represents type name reference
	/// </summary>
	class DelphiExpressionType : DelphiExpressionReference, SciTypeExpression, SourceReferenceEx
	{
		///<summary>
		/// Referenced type.
		/// Resolving of type reference performed on first access only
		///</summary>
		private SciType referencedType;

		/// <summary>
		/// Node where the starting type name is represented (node TTestForm in var form: TTestForm; etc...)
		/// </summary>
		private IDelphiNode nodesForTypeReference;

		/// <summary>
		/// Fullname of the referenced type in TRef (when it was created from deserialization of the TRef)
		/// </summary>
		private string typeFullName;
		
		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="node">nkNameRef node</param>
		/// <param name="context">Expression creation context</param>
		/// <param name="nodesForTypeReference">Node where the type is represented</param>
		public DelphiExpressionType(IDelphiNode node, ExpressionCreationContext context, IDelphiNode nodesForTypeReference)
			: base(node, context)
		{
			this.nodesForTypeReference = nodesForTypeReference;
		}


		/// <summary>
		/// Ctor from deserialization of code tree
		/// </summary>
		/// <param name="typeFullName">Fullname of the referenced type</param>
		public DelphiExpressionType( IDelphiNode node, ExpressionCreationContext context, string typeFullName )
			: base( node, context )
		{
			this.typeFullName = typeFullName;
		}

		#region Private methods & props
		/// <summary>
		/// The stored qualified name takes priority over the node. Only a non-null result is
		/// cached, so an unresolved reference repeats the lookup on every access.
		/// </summary>
		private SciType ReferencedType
		{
			get
			{
				if (referencedType == null)
				{
					if (typeFullName != null) // creation from deserialization of TRef
					{
						referencedType = DelphiDeepResolver.TypeFromQn(this, typeFullName);
					}
					else
					{
						IDelphiSymbol s = NodeHelper.SymbolFromNode(nodesForTypeReference);
						// If the node has no symbol, null is returned without caching anything, so
						// the next access tries again.
						if (s == null)
							return null;

						// The node is resolved in this expression's project and context, and the
						// resolved element is then turned into the SciType that gets cached.
						SciElement elem = NewResolver.Resolve(AsSciExpression.Project,
							(Node)nodesForTypeReference, this);

						referencedType = createType(elem);
					}
				}
				return referencedType;
			}
		}
		#endregion


		#region SciExpression members
		SciExpressionKind SciExpression.Kind
		{
			get
			{
				return SciExpressionKind.Type;
			}
		}
		#endregion


		#region SourceReferenceEx members
		/// <summary>
		/// Always reports that an update is needed.
		/// </summary>
		bool SourceReferenceEx.UpdateNeeded
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns a new empty list on each call, because a type reference has no parameters.
		/// </summary>
		IEnumerable SourceReferenceEx.Parameters
		{
			get
			{
				return new ArrayList();
			}
		}

		SciReference SourceReferenceEx.ReferenceName
		{
			get
			{
				return null;
			}
		}

		SciReference SourceReferenceEx.LeftSideOfMemeberAccess
		{
			get
			{
				// For a dotted name such as A.B, the left part A is wrapped as a new type
				// expression. That expression uses A's node both as its node and as its type node,
				// so the qualifier resolves as a type. Any other node kind gives null.
				Node n = (Node)MyNode;
				if (n.kind == Node.Kind.DottedName)
				{
					return new DelphiExpressionType((IDelphiNode)((BinaryOp)n).left,
						new ExpressionCreationContext((SciType)this), (IDelphiNode)((BinaryOp)n).left);
				}

				return null;
			}
		}

		string SourceReferenceEx.ReferenceNamespaceAliaseQualifier
		{
			get
			{
				// Always throws, so callers must not read this member on a type expression.
				throw new NotSupportedException();
			}
		}
		#endregion


		#region SciType members
		/// <summary>
		/// Returns the referenced type itself rather than the type of an evaluated expression.
		/// </summary>
		public override SciType Type
		{
			get
			{
				return ReferencedType;
			}
		}

		/// <summary>
		/// Returns an empty string when the type cannot be resolved.
		/// </summary>
		string SciType.GetCanonicalText()
		{
			if (ReferencedType != null)
				return ReferencedType.GetCanonicalText();
			else
				return "";
		}

		bool SciType.CanSetText(string text)
		{
			return false;
		}

		void SciType.SetText(string text)
		{
		}

		/// <summary>
		/// Each of these predicates returns false while the type is unresolved.
		/// </summary>
		bool SciType.isVoid()
		{
			return ReferencedType != null && ReferencedType.isVoid();
		}

		bool SciType.isArray()
		{
			return ReferencedType != null && ReferencedType.isArray();
		}

		bool SciType.isNull()
		{
			return ReferencedType != null && ReferencedType.isNull();
		}

		SciType SciType.BaseType
		{
			get
			{
				if (ReferencedType != null)
					return ReferencedType.BaseType;
				else
					return null;
			}
		}

		/// <summary>
		/// When the type is unresolved, isArray returns false, so the result falls through to
		/// Simple.
		/// </summary>
		SciTypeKind SciType.Kind
		{
			get
			{
				if (ReferencedType != null)
					return ReferencedType.Kind;

				if (AsSciType.isArray())
					return SciTypeKind.Array;
				else
					return SciTypeKind.Simple;
			}
		}

		int SciType.ArrayRank
		{
			get
			{
				// When the type is unresolved, isArray is false, so the rank is 0.
				if (ReferencedType != null)
					return ReferencedType.ArrayRank;

				if (AsSciType.isArray())
					return 1;
				else
					return 0;
			}
		}
		#endregion


		#region SciReference members
		SciElement SciReference.ReferencedElement
		{
			get
			{
				if (ReferencedType != null)
					return ReferencedType.ReferencedElement;
				else
					return null;
			}
			// Any value assigned here is ignored.
			set
			{
			}
		}
		#endregion


		#region Private props
		private SciReference AsSciReference
		{
			get
			{
				return this;
			}
		}

		private SciType AsSciType
		{
			get
			{
				return this;
			}
		}
		#endregion

		#region SciType members 
		/// <summary>
		/// A type expression is never const or volatile.
		/// </summary>
		bool SciType.isConst()
		{
			return false;
		}

		bool SciType.isVolatile()
		{
			return false;
		}
		#endregion
	}
}
