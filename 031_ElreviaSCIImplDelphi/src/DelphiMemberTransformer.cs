/*
 * Adapts one source member to the kind of container it is being placed in by changing the member's
 * modifier flags and, for some kinds, its body. Transform is the entry point. It returns Unknown
 * members untouched, otherwise wraps the member in a transformer and dispatches on the container
 * kind to one transformForX method, then hands back the same member object. Class targets may mark
 * fields as class members, struct targets adjust visibility and strip binding modifiers, interface
 * targets strip visibility and binding modifiers and drop method bodies, and enum targets accept
 * only fields. A member kind the target cannot hold raises an exception, while a Unit target takes
 * the member as is.
 */
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi;
using System;

namespace Elrevia.SCI.Impl.Delphi
{
	class DelphiMemberTransformer
	{
		/// <summary>
		/// Holds the member being changed; GetResult returns this same reference, so callers get
		/// back the input object mutated in place, not a new one.
		/// </summary>
		private SourceElement transformableMember;

		/// <summary>
		/// Private, so instances come only from Transform, one per call.
		/// </summary>
		private DelphiMemberTransformer(SourceMember transformableMember)
		{
	    	this.transformableMember = transformableMember;
		}

		private SourceElement GetResult()
		{
	    	return this.transformableMember;
		}

		internal static SourceElement Transform(SourceMember transformableMember, SciClass dstContainer)
		{
	    // This check runs before the container kind is looked at, so an Unknown member is returned
	    // even for a container kind that would otherwise throw.
	    if (transformableMember.Kind == SciElementKind.Unknown)
	    {
		return transformableMember;
	    }
	    DelphiMemberTransformer delphiMemberTransformer = new DelphiMemberTransformer(transformableMember);
	    // Interface and Protocol containers share the interface path.
	    switch (dstContainer.Kind)
	    {
		    case SciElementKind.Class:
		    delphiMemberTransformer.transformForClass(dstContainer);
		    return delphiMemberTransformer.GetResult();

		    case SciElementKind.Interface:
		    case SciElementKind.Protocol:
		    delphiMemberTransformer.transformForInterface(dstContainer);
		    return delphiMemberTransformer.GetResult();

		    case SciElementKind.Enum:
		    delphiMemberTransformer.transformForEnum(dstContainer);
		    return delphiMemberTransformer.GetResult();

		    case SciElementKind.Struct:
			delphiMemberTransformer.transformForStruct(dstContainer);
			return delphiMemberTransformer.GetResult();
		    // A Unit container accepts the member unchanged; the transformer built above is never
		    // used on this path.
		    case SciElementKind.Unit:
			return transformableMember;
		    default:
			// Any other container kind is rejected with an ArgumentException naming the
			// dstContainer parameter.
			throw new ArgumentException("Illegal dst container kind : " + dstContainer.Kind, "dstContainer");
	    }
		}

		private void transformForClass(SciClass dstClassContainer)
		{
	    // The default label sits before the Method to Event cases, but C# matches by value, so
	    // those kinds still reach the plain break; other kinds such as Operator throw.
	    switch (this.transformableMember.Kind)
	    {
			    case SciElementKind.Field:
				// A field placed in a class flagged StaticClass gains Classmethod, which
				// GetPropertyText in DelphiStrings renders as "class var" for a field.
				if (dstClassContainer.SciProperties[SciProperty.StaticClass]) {
					this.transformableMember.SciProperties[SciProperty.Classmethod] = true;
				}
			    break;

			    default:
			    throw new Exception("Incompatible member with Kind : " + transformableMember.Kind + " for Class");

		    case SciElementKind.Method:
		    case SciElementKind.Indexer:
		    case SciElementKind.Property:
		    case SciElementKind.Constructor:
		    case SciElementKind.Destructor:
		    case SciElementKind.Event:
			break;
	    }
		}

		private void transformForStruct(SciClass dstStructContainer)
		{
			// Clearing StrictProtected before testing Protected makes the result follow Protected
			// alone: a member with only StrictProtected ends with neither flag, while one with
			// Protected keeps it and also gains StrictProtected.
			this.RemoveModifier(SciProperty.StrictProtected);
			if (this.transformableMember.SciProperties[SciProperty.Protected])
			{
				this.transformableMember.SciProperties[SciProperty.StrictProtected] = true;
			}
			this.RemoveModifier(SciProperty.Virtual);
			this.RemoveModifier(SciProperty.Final);
			switch (this.transformableMember.Kind)
			{
			case SciElementKind.Event:
			case SciElementKind.Method:
			case SciElementKind.Indexer:
			case SciElementKind.Property:
				this.RemoveModifier(SciProperty.Override);
				// Override and Abstract are removed, and a method without a body gets an empty
				// begin/end block.
				this.TransformMemberToNonAbstract(this.GetDefaultReturnStatementText(this.transformableMember));
				return;
			// Fields, constructors and destructors keep everything except the visibility and
			// binding changes made above.
			case SciElementKind.Field:
			case SciElementKind.Constructor:
			case SciElementKind.Destructor:
				return;
			default:
				throw new Exception("Incompatible member with Kind : " + this.transformableMember.Kind + " for Class");
			}
		}

		private void transformForEnum(SciClass dstEnumContainer)
		{
			// The check looks at the member's current containing class, not at the enum passed in;
			// the member must be a SciMember or the cast throws.
			SciElementKind kind = ((SciMember)this.transformableMember).ContainingClass.Kind;
			// Only a field coming from a class or an enum is accepted, and it passes through
			// unchanged.
			if ((kind == SciElementKind.Class || kind == SciElementKind.Enum) && this.transformableMember.Kind == SciElementKind.Field)
			{
				return;
			}
			throw new Exception(string.Concat(new object[]
			{
				"Member with kind ", this.transformableMember.Kind, " from container with kind ", ((SciMember)this.transformableMember).ContainingClass.Kind, " can not transformed for the Enum."
			}));
		}

		private void transformForInterface(SciClass dstInterfaceContainer)
		{
			// Modifiers are stripped before the kind is checked, so a member whose kind then
			// throws has already lost these flags.
			this.RemoveModifiersForInterface();
			switch (this.transformableMember.Kind)
			{
			case SciElementKind.Method:
				// Members of kind Method must be DelphiMethod instances for this cast to succeed.
				this.RemoveImplementation((DelphiMethod)this.transformableMember);
				return;
			case SciElementKind.Property:
				this.ReplaceAccessorsBodyToSemicolon();
				return;
			case SciElementKind.Event:
				this.ReplaceEventAccessorsToSemicolon();
				return;
			case SciElementKind.Indexer:
				this.ReplaceAccessorsBodyToSemicolon();
				return;
			// Operators keep everything except the modifiers cleared above.
			case SciElementKind.Operator:
				return;
			default:
				throw new Exception("Incompatible member with Kind : " + this.transformableMember.Kind + " for Interface");
			}
		}

		/// <summary>
		/// Clears ten flags; Published, ImplicitVisibility and VirtualDynamic are not among them
		/// and stay as they were.
		/// </summary>
		private void RemoveModifiersForInterface()
		{
			this.RemoveModifier(SciProperty.Abstract);
			this.RemoveModifier(SciProperty.Public);
			this.RemoveModifier(SciProperty.StrictProtected);
			this.RemoveModifier(SciProperty.Private);
			this.RemoveModifier(SciProperty.Protected);
			this.RemoveModifier(SciProperty.StrictPrivate);
			this.RemoveModifier(SciProperty.Virtual);
			this.RemoveModifier(SciProperty.Override);
			this.RemoveModifier(SciProperty.Classmethod);
			this.RemoveModifier(SciProperty.Final);
		}

		private void RemoveImplementation(DelphiMethod m)
		{
			// The removal runs inside the file's updater scope, which the using block disposes
			// even if RemoveImplementation throws.
			using (m.file.GetUpdater())
			{
				m.RemoveImplementation();
			}
		}

		private void ReplaceAccessorsBodyToSemicolon()
		{
		}

		private void ReplaceEventAccessorsToSemicolon()
		{
		}

		private void ReplaceSemicolonToDefaultMethodBody(string defaultReturnStatementText)
		{
			DelphiMethod delphiMethod = (DelphiMethod)this.transformableMember;
			// A method that already has a body keeps it; only a body-less one receives the same
			// text as DelphiStrings.EmptyBody.
			if (!delphiMethod.HasBody())
			{
				delphiMethod.SetBodyText("begin\nend;\n");
			}
		}

		private void ReplaceAbstractAccessorsToDefaultImplementation_(string defaultReturnStatementText)
		{
		}

		private void TransformMemberToNonAbstract(string defaultReturnStatementText)
		{
			// Only Method, Property, Indexer and Event arrive here from transformForStruct; only
			// methods gain a body, the other three only lose Abstract.
			switch (this.transformableMember.Kind)
			{
			case SciElementKind.Method:
				this.TransformMethodToNonAbstract(defaultReturnStatementText);
				return;
			case SciElementKind.Property:
			case SciElementKind.Indexer:
				this.TransformPropertyOrIndexerToNonAbstract(defaultReturnStatementText);
				return;
			case SciElementKind.Event:
				this.TransformEventToNonAbstract(defaultReturnStatementText);
				return;
			default:
				throw new Exception("Member with Kind : " + this.transformableMember.Kind + " can not transformed to non-abstract");
			}
		}

		private void TransformMethodToNonAbstract(string defaultReturnStatementText)
		{
			this.RemoveModifier(SciProperty.Abstract);
			this.ReplaceSemicolonToDefaultMethodBody(defaultReturnStatementText);
		}

		private void TransformPropertyOrIndexerToNonAbstract(string defaultReturnStatementText)
		{
			this.RemoveModifier(SciProperty.Abstract);
		}

		private void TransformEventToNonAbstract(string defaultReturnStatementText)
		{
			this.RemoveModifier(SciProperty.Abstract);
		}

		private string GetDefaultReturnStatementText(SourceElement transformableMember)
		{
	    // Returns an empty string for every member.
	    return String.Empty;
		}

		private void RemoveModifier(SciProperty modifier)
		{
	    // Clearing a flag that is not set leaves the member as it was.
	    this.transformableMember.SciProperties[modifier] = false;
		}
    }
}
