/*
 * Supplies the default language rules for the refactoring plugins: token spellings, primitive
 * type-name conversion, inheritance queries and text builders, which language subclasses override
 * piece by piece. Primitive names live in a lookup table. That table is built on the first query
 * by calling the subclass's fillPrimitiveTypes, which registers names through addPrimitiveType.
 * The primitive conversions and the declaration builders all read that table. The override and
 * implement checks walk extends or implements lists recursively, sharing a set of visited classes
 * so a class is not scanned twice. Declarations, constructors and doc comments are produced as
 * plain strings.
 */
namespace com.elrevia.refactoring.plugins.util.sci
{
	using System;
	using System.Collections;
	using System.Text;
	using Elrevia.SCI;
	using com.elrevia.refactoring.plugins.util.sci.collections;
	
	public abstract class BaseLanguageHelper:LanguageHelper
	{
		/// <summary>
		/// Exception with the fixed message "Method is not implemented"; it also keeps the helper
		/// that raised it, readable through Enclosing_Instance.
		/// </summary>
		[System.Serializable]
		protected internal class NotImplementedException:System.SystemException
		{
			private void  InitBlock(BaseLanguageHelper enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}

			private BaseLanguageHelper enclosingInstance;
			public BaseLanguageHelper Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}
			protected internal NotImplementedException(BaseLanguageHelper enclosingInstance):base("Method is not implemented")
			{
				InitBlock(enclosingInstance);
			}
		}

		protected internal abstract System.String Language { get; }
		private const System.String INTEGER_TYPE = "int";
		/// <summary>
		/// Maps primitive type names to PrimitiveTypeInfo and stays null until getPrimitiveTypeInfo
		/// first runs. Keys are lowercased when CaseSensitive is false, so writes and reads must
		/// apply the same rule.
		/// </summary>
		private System.Collections.IDictionary primitiveTypes = null;

		
		/// <summary>
		/// When false, primitive names and namespace names are lowercased before they are compared,
		/// so "Int" and "int" match.
		/// </summary>
		public virtual bool CaseSensitive
		{
			get
			{
				return true;
			}
			
		}
		public virtual System.String FqnSeparator
		{
			get
			{
				return ".";
			}
			
		}
		public virtual System.String ParametersDelimiter
		{
			get
			{
				return ", ";
			}
			
		}
		public virtual System.String IntegerType
		{
			get
			{
				return INTEGER_TYPE;
			}
			
		}
		/// <summary>
		/// Empty in the base rules; a language with access modifiers returns them here.
		/// </summary>
		public virtual Visibility[] Visibililties
		{
			get
			{
				return new Visibility[0];
			}
			
		}
		public virtual System.String FileExtension
		{
			get
			{
				return null;
			}
			
		}
		public abstract string SuperKeyword { get; }
		
		public virtual System.String ThisKeyword
		{
			get
			{
				return "this";
			}
			
		}
		public virtual char ArrayLeftBracket
		{
			get
			{
				return '[';
			}
			
		}
		public virtual char ArrayRightBracket
		{
			get
			{
				return ']';
			}
			
		}
		public virtual System.String MethodLeftBracket
		{
			get
			{
				return "{";
			}
			
		}
		public virtual System.String MethodRightBracket
		{
			get
			{
				return "}";
			}
			
		}
		public virtual System.String GenericParamsLeftBracket
		{
			get
			{
				return "<";
			}
			
		}
		public virtual System.String GenericParamsRightBracket
		{
			get
			{
				return ">";
			}
			
		}
		
		/// <summary>
		/// Subclasses register their primitive names here by calling addPrimitiveType. It runs
		/// once, from getPrimitiveTypeInfo, after the table has been created.
		/// </summary>
		protected internal abstract void  fillPrimitiveTypes();
		
		/// <summary>
		/// Registers one primitive under three keys, all pointing to the same info: the short name,
		/// the long name, and "System." plus the long name. For example, ("int", "Int32", "0") adds
		/// "int", "Int32" and "System.Int32". A key already present is left alone, so the first
		/// registration of a name wins. It needs primitiveTypes to exist, so call it only from
		/// fillPrimitiveTypes.
		/// </summary>
		protected internal virtual void  addPrimitiveType(System.String shortName, System.String longName, System.String defaultConstantOfType)
		{
			System.String qualifiedName = "System." + longName;
			PrimitiveTypeInfo typeInfo = new PrimitiveTypeInfo(this, defaultConstantOfType, qualifiedName, shortName);
			bool isCaseSensitive = CaseSensitive;
			if (!primitiveTypes.Contains(isCaseSensitive?shortName:shortName.ToLower()))
				primitiveTypes[isCaseSensitive?shortName:shortName.ToLower()] = typeInfo;
			if (!primitiveTypes.Contains(isCaseSensitive?longName:longName.ToLower()))
				primitiveTypes[isCaseSensitive?longName:longName.ToLower()] = typeInfo;
			if (!primitiveTypes.Contains(isCaseSensitive?qualifiedName:qualifiedName.ToLower()))
				primitiveTypes[isCaseSensitive?qualifiedName:qualifiedName.ToLower()] = typeInfo;
		}
		
		public abstract System.String getCommentSymbol();

		
		/// <summary>
		/// Returns the info for any of the three registered spellings of a primitive, or null for
		/// other names. The table is created before fillPrimitiveTypes runs because
		/// addPrimitiveType writes into it.
		/// </summary>
		protected internal virtual PrimitiveTypeInfo getPrimitiveTypeInfo(System.String type)
		{
			if (primitiveTypes == null)
			{
				primitiveTypes = new System.Collections.Hashtable();
				fillPrimitiveTypes();
			}
			// A null type throws here whether or not the helper is case sensitive.
			return (PrimitiveTypeInfo) primitiveTypes[CaseSensitive ? type : type.ToLower()];
		}
		
		public abstract SciElement resolveReference(System.String name, SciScope scope, SciObject owner);

		public virtual bool isPrimitiveType(System.String type)
		{
			return getPrimitiveTypeInfo(type) != null;
		}
		
		public virtual bool isInlineType(SciReference refer)
		{
			return false;
		}
		
		/// <summary>
		/// True when the name holds the array left bracket anywhere, e.g. "int[]" or "int[3]".
		/// </summary>
		public virtual bool isArrayType(System.String type)
		{
			int pos = type.IndexOf(ArrayLeftBracket);
			return pos >= 0;
		}
		public virtual bool canBeInherited(SciClass cls)
		{
			return true;
		}
		public abstract bool canBeOverriden(SciMember member);
		
		public abstract bool canBeHiddenOrOverriden(SciMember member);

		/// <summary>
		/// True only when the class declares at least one constructor and every constructor is
		/// private; a class with no constructors gives false. The loop returns false at the first
		/// non-private constructor.
		/// </summary>
		protected internal virtual bool hasOnlyPrivateConstructors(SciClass cls)
		{
			bool hasConstructor = false;
			foreach (SciMethod meth in cls.Methods)
			{
				if (meth.Kind == SciElementKind.CONSTRUCTOR_METHOD)
				{
					hasConstructor = true;
					if (!meth.SciProperties[SciProperty.PRIVATE])
						return false;
				}
			}
			return hasConstructor;
		}
		
		/// <summary>
		/// For a member or a nested class, private access is bounded by the class that contains it;
		/// any other element kind raises ArgumentException.
		/// </summary>
		public virtual SciClass getPrivateVisibilityClass(SciElement element)
		{
			if (element is SciMember)
			{
				return ((SciMember) element).ContainingClass;
			}
			else if (element is SciClass)
			{
				return ((SciClass) element).ContainingClass;
			}
			else
			{
				throw new System.ArgumentException("The argument of getPrivateVisibilityClass() should be either private member or private inner class");
			}
		}
		
		public virtual System.String getReferenceName(SciClass cls)
		{
			return "";
		}
		
		public virtual int getSafeEnd(SciObject obj)
		{
			return obj.Positions.EndOffset;
		}
		
		public virtual bool canBeInterfaceMember(SciField attr)
		{
			return false;
		}
		
		/// <summary>
		/// Only elements of kind METHOD can override in the base rules; constructors have their own
		/// kind and give false.
		/// </summary>
		public virtual bool canOverride(SciMember member)
		{
			return member.Kind == SciElementKind.METHOD;
		}
		
		public virtual bool canMakeOverride(SciMember member)
		{
			return member.Kind == SciElementKind.METHOD;
		}
		
		public virtual bool canImplement(SciMember member)
		{
			return true;
		}
		
		/// <summary> Checks if current member is based on 'explicit' implementation of Interface member in the parent class
		/// </summary>
		public virtual bool isExplicitImplementation(SciMember member)
		{
			return false;
		}
		
		/// <summary> Returns interface that Member is implementing explictily or null if language doesn't support it
		/// </summary>
		public virtual SciClass getInterfaceFromExplicitImplementation(SciMember member)
		{
			return null;
		}

		public virtual System.Boolean isOverrideWithDifferentName(SciMember member, System.Collections.ICollection members)
		{
			return false;
		}
		
		public virtual void  makeOverride(SciMember member, bool turnOn)
		{
		}
		
		/// <summary>
		/// Sets HIDES to turnOn when the member does not already hide and its property set accepts
		/// that value.
		/// </summary>
		public virtual void  makeNew(SciMember member, bool turnOn)
		{
			if (!member.SciProperties[SciProperty.HIDES] && member.SciProperties.CanSet(SciProperty.HIDES, turnOn))
				member.SciProperties[SciProperty.HIDES] = turnOn;
		}
		
		/// <summary>
		/// Sets ABSTRACT under the same guard as makeNew, then clears the body of a routine.
		/// </summary>
		public virtual void  makeAbstract(SciElement element, bool abstr)
		{
			if (!element.SciProperties[SciProperty.ABSTRACT] && element.SciProperties.CanSet(SciProperty.ABSTRACT, abstr))
			{
				element.SciProperties[SciProperty.ABSTRACT] = abstr;
			}
			if (element is SciRoutine)
			{
				((SciRoutine) element).Body = null;
			}
		}
		
		public virtual void  makeImplement(SciMember member, SciMember memberInAncestor)
		{
		}
		
		/// <summary>
		/// Returns "0" only when the name equals "int" exactly, case included. Every other name
		/// gives an empty string; the project, reference text and array flag are not consulted.
		/// </summary>
		public virtual System.String getDefaultConstantOfType(System.String typeQualifiedName, SciProject project, System.String referenceText, bool isArray)
		{
			if (INTEGER_TYPE.Equals(typeQualifiedName))
			{
				return "0";
			}
			else
			{
				return "";
			}
		}
		
		public virtual ICollection getImplementedMembers(SciMember member)
		{
			BaseSet scannedClasses = new BaseSet();
			return scannedClasses.elements();
		}
		
		private void  collectImplementedMembers(System.Collections.IEnumerable inheritances, System.String signature, BaseSet scannedClasses, BaseSet members)
		{
			if (inheritances == null)
				return ;
			foreach (SciInheritance ih in inheritances)
			{
				SciElement el = ih.ReferencedElement;
				if (el is SciClass)
				{
					SciClass cls = (SciClass) el;
					if (scannedClasses.contains(cls))
						return ;
					else
						scannedClasses.add(cls);
					SciMember sciMember = SciUtil.findMemberBySignature(cls, signature);
					if (sciMember != null && sciMember.SciProperties[SciProperty.ABSTRACT])
					{
						members.add(sciMember);
						return ;
					}
					else
						collectImplementedMembers(cls.ExtendsList.Inheritences, signature, scannedClasses, members);
				}
			}
		}

		
		/// <summary>
		/// Searches the implements list of the member's class and the ancestors of each entry. Any
		/// declaration with the same signature counts, abstract or not.
		/// </summary>
		public virtual bool doesImplement(SciMember member)
		{
			return doesOverride(member.ContainingClass.ImplementsList.Inheritences, member.Signature, new BaseSet(), false);
		}
		
		/// <summary>
		/// Searches the extends chain. The first class found declaring the signature decides, and
		/// the match counts only when that declaration is abstract.
		/// </summary>
		public virtual bool doesOverride(SciMember member)
		{
			return doesOverride(member.ContainingClass.ExtendsList.Inheritences, member.Signature, new BaseSet(), true);
		}
		
		/// <summary>
		/// Depth-first walk: each referenced class is checked for a member with the signature, then
		/// its own extends list is searched. A match ends the search with true, or with the
		/// member's ABSTRACT flag when searchForAbstract is set. scannedClasses is shared across
		/// the recursion, so a class reached again, as in a cycle, is not rescanned, and meeting
		/// one returns false from that level. Entries that do not resolve to a SciClass are
		/// skipped.
		/// </summary>
		private bool doesOverride(System.Collections.IEnumerable inheritances, System.String signature, BaseSet scannedClasses, bool searchForAbstract)
		{
			if (inheritances == null)
				return false;
			foreach (SciInheritance ih in inheritances)
			{
				SciElement el = ih.ReferencedElement;
				if (el is SciClass)
				{
					SciClass cls = (SciClass) el;
					if (scannedClasses.contains(cls))
						return false;
					else
						scannedClasses.add(cls);
					SciMember sciMember = SciUtil.findMemberBySignature(cls, signature);
					if (sciMember != null)
						return !searchForAbstract || sciMember.SciProperties[SciProperty.ABSTRACT];
					if (doesOverride(cls.ExtendsList.Inheritences, signature, scannedClasses, searchForAbstract))
						return true;
				}
			}
			return false;
		}
		
		public virtual bool accessParentNamespace()
		{
			return true;
		}
		
		public virtual System.String[] getPredefinedImports(SciObject obj)
		{
			return new System.String[0];
		}
		
		public virtual bool isStatic(SciElement element)
		{
			return element.SciProperties[SciProperty.STATIC];
		}
		
		/// <summary>
		/// An element counts as abstract when it is flagged so, when it is an interface, or when it
		/// is a member declared in an interface.
		/// </summary>
		public virtual bool isAbstract(SciElement element)
		{
			return element.SciProperties[SciProperty.ABSTRACT] || element.Kind == SciElementKind.INTERFACE || (element is SciMember && ((SciMember) element).ContainingClass.Kind == SciElementKind.INTERFACE);
		}

		
		public virtual bool isOverride(SciMember member)
		{
			return false;
		}
		
		/// <summary>
		/// Maps any registered spelling to the qualified name, e.g. "int" to "System.Int32" after
		/// the registration shown at addPrimitiveType. Unknown names come back unchanged.
		/// </summary>
		public virtual System.String getCanonicalPrimitiveType(System.String type)
		{
			PrimitiveTypeInfo primitiveTypeInfo = getPrimitiveTypeInfo(type);
			if (primitiveTypeInfo != null)
			{
				return primitiveTypeInfo.qualifiedName;
			}
			else
			{
				return type;
			}
		}
		
		/// <summary>
		/// Reverse direction: with the same registration, "System.Int32" or "Int32" gives "int".
		/// Any other input is returned as is.
		/// </summary>
		public virtual System.String getPrimitiveType(System.String canonicalType)
		{
			PrimitiveTypeInfo primitiveTypeInfo = getPrimitiveTypeInfo(canonicalType);
			if (primitiveTypeInfo != null)
			{
				return primitiveTypeInfo.shortName;
			}
			else
			{
				return canonicalType;
			}
		}
		
		public virtual System.String stripTypeModifiers(System.String type)
		{
			return type;
		}
		
		/// <summary>
		/// Cuts everything from the first array left bracket on, so "int[][]" becomes "int"; names
		/// without a bracket are returned unchanged.
		/// </summary>
		public virtual System.String stripArrayChars(System.String type)
		{
			int pos = type.IndexOf(ArrayLeftBracket);
			if (pos >= 0)
				return type.Substring(0, (pos) - (0));
			else
				return type;
		}
		
		public virtual System.String getTypeModifiers(System.String type)
		{
			return "";
		}
		
		/// <summary>
		/// In the base rules, only null or empty modifier text is valid.
		/// </summary>
		public virtual System.Boolean areValidModifiers(System.String modifiers)
		{
			return modifiers == null || modifiers.Length == 0;
		}
		
		/// <summary>
		/// Builds "type name = expr;" with the type shortened through getPrimitiveType. For
		/// example, ("System.Int32", "count", "0") gives "int count = 0;" when that primitive is
		/// registered. A null expr leaves out the initializer.
		/// </summary>
		public virtual System.String createVariableDeclaration(System.String type, System.String name, System.String expr)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			type = getPrimitiveType(type);
			sb.Append(type).Append(' ').Append(name);
			if (expr != null)
				sb.Append(" = ").Append(expr);
			sb.Append(';');
			return sb.ToString();
		}
		
		/// <summary>
		/// Replaces the whole declaration statement with empty text when there is one, removing
		/// every variable it declares. Neither vars nor keepDeclRemnants changes the base
		/// behaviour.
		/// </summary>
		public virtual void  deleteVariableDeclaration(SciVariable[] vars, SciDeclarationStatement decl, com.elrevia.refactoring.plugins.changer.TextualChanger textChanger, bool keepDeclRemnants)
		{
			if (decl != null)
				textChanger.changeTextInBody(decl, "");
		}
		
		public virtual System.String createMethodParameter(System.String type, System.String name)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			type = getPrimitiveType(type);
			sb.Append(type).Append(' ').Append(name);
			return sb.ToString();
		}
		
		public virtual System.String createVariableInitialization(System.String name, System.String val)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(name).Append(" = ").Append(val).Append(';');
			return sb.ToString();
		}
		
		/// <summary>
		/// Lays out a parameterless constructor: the header on one line, then indent, a tab and
		/// bodyText, then indent and the closing brace. The brace follows bodyText directly, so
		/// bodyText needs its own trailing line break for the brace to start a new line.
		/// </summary>
		public virtual System.String createConstructorText(System.String name, System.String bodyText, System.String indent)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(indent).Append(name).Append("() {").Append(TextUtils.NL);
			sb.Append(indent).Append('\t').Append(bodyText).Append(indent).Append('}').Append(TextUtils.NL);
			return sb.ToString();
		}
		
		/// <summary>
		/// Builds the same text as createConstructorText, using the class name, and parses it
		/// through the project's generic factory into a member of cls. A SciGenericFactoryException
		/// from the parse yields null.
		/// </summary>
		public virtual SciMember createConstructorFromText(SciClass cls, System.String bodyText, System.String indent)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(indent).Append(cls.Name).Append("() {").Append(TextUtils.NL);
			sb.Append(indent).Append('\t').Append(bodyText).Append(indent).Append('}').Append(TextUtils.NL);
			try
			{
				return cls.Project.GetGenericFactory().NewMember(sb.ToString(), cls);
			}
			catch (SciGenericFactoryException)
			{
				return null;
			}
		}

		/// <summary>
		/// Splits text at line breaks and writes each piece on its own line as indent, comment
		/// symbol, piece. The result starts with a line break; null or empty text gives an empty
		/// string. Subclasses supply the symbol and may wrap the result.
		/// </summary>
		public virtual System.String makeDocComment(System.String text, System.String indent)
		{
			if (text == null || text.Length == 0)
				return "";
			System.Text.StringBuilder sb = new System.Text.StringBuilder(TextUtils.NL);
			SupportClass.Tokenizer st = new SupportClass.Tokenizer(text, TextUtils.NL);
			while (st.HasMoreTokens())
			{
				sb.Append(indent);
				sb.Append(getCommentSymbol());
				sb.Append(st.NextToken());
				sb.Append(TextUtils.NL);
			}
			return sb.ToString();
		}
		
		/// <summary>
		/// True when cls itself has a member with that signature, as found by
		/// SciUtil.findMemberBySignature.
		/// </summary>
		public virtual bool hidesMember(SciClass cls, System.String signature)
		{
			return (null != SciUtil.findMemberBySignature(cls, signature));
		}
		
		public virtual SciMember getAccessorMember(SciAccessor accessor)
		{
			return null;
		}
		
		/// <summary>
		/// Mode NONE means no directive is wanted and gives null. Otherwise a using directive is
		/// created through the project factory, and it receives the namespace name if the factory
		/// returned one.
		/// </summary>
		public virtual SciDirective createUsingDirective(System.String namespaceName, SciProject project, int mode)
		{
			if (mode == INameImporter_Fields.NONE)
				return null;
			SciUsingDirective sciUsing = (SciUsingDirective) project.GetFactory().NewDirective(SciDirectiveKind.USING);
			if (sciUsing != null)
				sciUsing.NamespaceName = namespaceName;
			return sciUsing;
		}
		
		/// <summary>
		/// NONE when an input is missing, or when the scope is a namespace whose qualified name
		/// starts with qualifiedName, e.g. scope "A.B.C" with "A.B". ABOVE in every other case.
		/// </summary>
		public virtual int getDirectivePastingMode(System.String qualifiedName, SciScope containingScope)
		{
			 // returns mode to paste using directive
			if (qualifiedName == null || qualifiedName.Length == 0 || containingScope == null)
			{
				return INameImporter_Fields.NONE;
			}
			
			if (containingScope is SciNamespaceDeclaration)
			{
				// check if there is already using directive
				System.String namespaceName = ((SciNamespaceDeclaration) containingScope).Namespace.QualifiedName;
				// Both sides are lowercased so the prefix test ignores case for languages that do.
				if (!CaseSensitive)
				{
					qualifiedName = qualifiedName.ToLower();
					namespaceName = namespaceName.ToLower();
				}
				if (namespaceName.StartsWith(qualifiedName))
					return INameImporter_Fields.NONE;
			}
			return INameImporter_Fields.ABOVE;
		}
		
		protected internal virtual bool doesNewDirectiveAddCycle(System.String toImpName, System.String toImpPostfix, SciScope scopeToPaste)
		{
			return false;
		}
		
		public virtual bool doesNeedImportForFQName()
		{
			return false;
		}
		
		/// <summary>
		/// Copies array brackets from the original type onto the new text. With canonical text
		/// "Foo[][]" and new text "Bar", the suffix "[][]" is rewritten with this language's
		/// bracket characters and appended, giving "Bar[][]" in the base rules. Non-array originals
		/// leave the text unchanged.
		/// </summary>
		public virtual System.String decorateType(System.String newReferenceText, SciType originalType)
		{
			if (originalType.isArray())
			{
				// original type holds array specifications
				// fix newReferenceText to hold them
				System.String text = originalType.GetCanonicalText();
				int pos = text.IndexOf('[');
				if (pos >= 0)
				{
					System.String specification = text.Substring(pos);
					specification = specification.Replace('[', ArrayLeftBracket);
					specification = specification.Replace(']', ArrayRightBracket);
					newReferenceText += specification;
				}
			}
			return newReferenceText;
		}
		
		/// <summary>
		/// Inserts the declaration at the anchor inside its body, followed by a line break and the
		/// indent SciTools.getIndent gives for the anchor. Whatever follows the inserted text
		/// therefore starts on a new, indented line.
		/// </summary>
		public virtual void  createVariableDeclaration(com.elrevia.refactoring.plugins.changer.TextualChanger changer, SciElement owner, SciObject anchor, System.String type, System.String name, System.String expr)
		{
			System.String text = createVariableDeclaration(type, name, expr) + TextUtils.NL + SciTools.getIndent(anchor, "\t\t");
			changer.insertTextInBody(anchor, text, true);
		}
		
		/// <summary>
		/// Builds the declarator text for a renamed local: the new name plus its initializer, so x
		/// = 5 renamed to y gives "y = 5". A catch parameter also gets its type text in front.
		/// </summary>
		public virtual System.String renameLocalVariable(System.String newName, SciVariable variable)
		{
			System.Text.StringBuilder decl = new System.Text.StringBuilder();
			if (SciTools.isCatchParameter(variable))
			{
				decl.Append(variable.Type.ReferenceText);
				decl.Append(' ');
			}
			decl.Append(newName);
			SciExpression init = variable.InitialValue;
			if (init != null)
			{
				decl.Append(" = ");
				decl.Append(init.GetText());
			}
			return decl.ToString();
		}
		
		public virtual SciFile getFileToPasteInto(System.String namespaceName, SciProject project)
		{
			return null;
		}
		
		public virtual System.String getNewFileName(System.String className, System.String namespaceName, SciProject project)
		{
			return className + "." + FileExtension;
		}
		
		/// <summary>
		/// True only when ifMember is private.
		/// </summary>
		public virtual bool shouldAddBackwardDependency(SciMember ifMember)
		{
			return ifMember.SciProperties[SciProperty.PRIVATE];
		}

		/// <summary>
		/// One entry of the primitive table, shared by all three keys of a registration. It holds
		/// the qualified name ("System." plus the long name), the short name and the default
		/// constant text passed to addPrimitiveType.
		/// </summary>
		protected internal class PrimitiveTypeInfo
		{
			private void  InitBlock(BaseLanguageHelper enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			private BaseLanguageHelper enclosingInstance;
			public BaseLanguageHelper Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}
			public System.String defaultConstantOfType;
			public System.String qualifiedName;

			public System.String shortName;
			public PrimitiveTypeInfo(BaseLanguageHelper enclosingInstance, System.String defaultConstantOfType, System.String fqn, System.String shortName)
			{
				InitBlock(enclosingInstance);
				this.defaultConstantOfType = defaultConstantOfType;
				this.qualifiedName = fqn;
				this.shortName = shortName;
			}
		}
	}
}
