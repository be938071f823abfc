/*
 * Collects pending edits to a code model and applies them in a fixed order when commit is called.
 * Edits inside method bodies, field initializers, implements lists and constraints go to a
 * TextualChanger right away. Renames, moves, parameter lists, declared references, initializers
 * and imports are wrapped in Change objects and queued in declarativeChanges. Directive edits and
 * index-based future references are queued in sciDeepChanges. commit runs the deep list first,
 * then the textual changer, then the declarative list. newElementNames is filled by
 * registerNewName and read by getNewElementName, including by directive changes that build
 * qualified names only at commit time.
 */
using System;
using System.Collections;
using System.Text;

using Elrevia.SCI;
using com.elrevia.refactoring.gate;
using com.elrevia.refactoring.plugins.searcher.references;
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.plugins.sfu;

namespace com.elrevia.refactoring.plugins.changer
{
	/// <summary>
	/// Base class for non-deep changers.
	/// </summary>
	internal class NonDeepChangerImpl:DeepChangerImpl
	{
		/// <summary>Maps SciElements to their intended new name.</summary>
		private System.Collections.Hashtable newElementNames = new System.Collections.Hashtable();
		
		/// <summary>
		/// Change objects applied last in commit, in the order they were queued; most public
		/// methods add to this list and return before anything in the model is touched.
		/// </summary>
		private ArrayList declarativeChanges = new ArrayList();
		/// <summary>
		/// Directive and future-reference changes, applied first in commit, before both the textual
		/// edits and the declarative changes.
		/// </summary>
		private ArrayList sciDeepChanges = new ArrayList();
		
		/// <summary>
		/// Holds text edits made inside bodies, field initializers, implements lists and
		/// constraints; its own commit runs between the two change lists.
		/// </summary>
		private TextualChanger textualChanger = new TextualChanger();
		
		
		/// <summary>
		/// Changes the reference by the inherited implementation.
		/// </summary>
		/// <param name="refer">reference to change</param>
		/// <param name="el2change">the element of the new reference</param>
		/// <returns></returns>
		private SciTextPositions superChangeReferencedElement(SciReference refer, SciElement el2change)
		{
			// Reaches the inherited changeReference directly; calling the override here would send
			// a declared reference back into the queuing logic instead of applying it, so
			// SciRefChange uses this at commit time.
			return base.changeReference(refer, el2change);
		}
		
		public override SciTextPositions replaceExpression(SciExpression expr, System.String newText)
		{
			// The file is recorded before the edit so the caller's affected-file set covers it
			// even though the text only changes on commit.
			addAffectedFile(expr.ContainingFile);
			return textualChanger.changeTextInBody(expr, newText);
		}


		public override void  changeParameters(SciMethod operation, System.String[] parameters)
		{
			addAffectedFile(operation.ContainingFile);
			// The parameters are joined with the language's delimiter, placed only between items.
			// With ["int a", "string b"] and a "," delimiter the text is "int a,string b"; an
			// empty array gives an empty list text.
			StringBuilder parametersListSB = new StringBuilder();
			for (int i = 0; i < parameters.Length; i++)
			{
				parametersListSB.Append(parameters[i]);

				if (i + 1 < parameters.Length)
				{
					parametersListSB.Append(LanguageHelperAccess.getLanguageHelper(operation).ParametersDelimiter);
				}
			}
			System.String parametersList = parametersListSB.ToString();
			// The joined text replaces the whole parameter list at commit, after the textual
			// changer has run.
			Change parChange = new NonDeepChangerImpl.OperationParametersChange(operation, parametersList);
			declarativeChanges.Add(parChange);
		}

		/// <summary>Resets the overrides property of the member.
		/// </summary>
		/// <param name="member">to be corrected</param>
		public override void resetOverridesModifier(SciMember member)
		{
			// The change sets the member's OVERRIDES property to false when applied; nothing
			// changes before commit.
			Change change = new AnonymousClassChange(member, this);
			declarativeChanges.Add(change);
		}

		public override SciTextPositions changeReference(SciAliasDirective aliasDirective, SciElement el2change)
		{
			// el2change is cast to SciClass, so it must be a class or null. The qualified name is
			// built only at commit from the names registered by then, which is why
			// SciTextPositions.NULL is returned now.
			addAffectedFile(aliasDirective.ContainingFile);
			SciDirectiveChange directiveChange = new SciDirectiveChange(this, aliasDirective, (SciClass) el2change);
			sciDeepChanges.Add(directiveChange);
			return SciTextPositions.NULL;
		}
		
		public override SciTextPositions changeReference(SciDirective dir, System.String newText)
		{
			// The directive receives newText as given; the edit is applied in the deep-change pass
			// of commit.
			addAffectedFile(dir.ContainingFile);
			SciDirectiveChange directiveChange = new SciDirectiveChange(this, dir, newText);
			sciDeepChanges.Add(directiveChange);
			return SciTextPositions.NULL;
		}
		
		public override SciTextPositions changeReference(SciReference refer, System.String newText)
		{
			// With no element, the declared-reference branch of the common method cannot apply, so
			// only the directive, body, initializer, implements-list and constraint cases change
			// anything.
			return changeReference(refer, null, newText);
		}
		
		public override SciTextPositions changeReference(SciReference refer, SciElement el2change)
		{
			// The replacement text comes from the inherited getRefNameToChange, computed for the
			// given target element.
			String newText = getRefNameToChange(refer, el2change);
			return changeReference(refer, el2change, newText);
		}
		
		/// <summary>
		/// The common method to change reference.
		/// </summary>
		/// <param name="refer"> reference to change
		/// </param>
		/// <param name="el2change"> needed element to bind new reference with;
        /// must not be null for declared references
		/// </param>
		/// <param name="newText"> new name for reference
		/// </param>
		/// <returns>null</returns>
		private SciTextPositions changeReference(SciReference refer, SciElement el2change, System.String newText)
		{
			// The cases are tried in order: a directive wrapped as a split reference, then body,
			// field initializer, implements list, constraint, and only then a declared reference.
			// Because the branches are exclusive, a field-initializer reference whose field is not
			// found returns SciTextPositions.NULL without trying the declared branch.
			addAffectedFile(refer.ContainingFile);
			if (refer is SplitReference && ((SplitReference) refer).OriginalReference is SciDirectiveAsSciReference)
			{
				// A directive reached through a split reference is rewritten as a whole directive,
				// so its full dotted name is rebuilt rather than just the one segment.
				return changeDirectiveAsReference(refer, newText);
			}
			if (SciTools.isInBody(refer))
			{
				// Body references are edited as text, so the edit takes effect when textualChanger
				// commits.
				return textualChanger.changeTextInBody(refer, newText);
			}
			else if (SciTools.isInFieldInitializer(refer))
			{
				SciField f = SciTools.getAttributeWithInitializer(refer);
				if (f != null)
				{
					return textualChanger.changeTextInFieldInitializer(refer, newText, f);
				}
			}
            else if (SciTools.isInImplementsList(refer))
            {
                // Here the reference's owner is an interface member specifier, and that
                // specifier's owner is the member whose implements list holds the reference; both
                // casts rely on this shape.
                return textualChanger.changeTextInImplementsList(refer, newText, (SciMember) ((SciInterfaceMemberSpecifier) refer.Owner).Owner);
            }
            else if (SciTools.isInConstraint(refer))
            {
                SciTemplate owner = SciTools.getConstraintOwner(refer);
                return textualChanger.changeTextInConstraint(refer, newText, owner);
            }
			else if (el2change != null)
			{   // Reference to change is declared -- as opposite to created in a body
				// The change captures the reference's current positions at construction, so the
				// returned range is the pre-commit one; SciRefChange replaces it with the
				// inherited result when applied.
				SciRefChange change = new SciRefChange(this, refer, el2change);
				declarativeChanges.Add(change);
				return new SciTextPositions(change.StartOffset, change.EndOffset);
			} 
			return SciTextPositions.NULL;
		}
		
		
		/// <summary>
		/// Rebuilds the full dotted text of the directive with one segment replaced. The first loop
		/// walks up from the directive's element, prepending each name, until it reaches the
		/// referenced element, which must be that element or one of its enclosing scopes. newName
		/// then takes that element's place, and the second loop prepends the remaining enclosing
		/// names. Example: a directive for A.B.C with B renamed to X gives ".C", then "X.C", then
		/// "A.X.C" once the walk ends above A.
		/// </summary>
		public virtual SciTextPositions changeDirectiveAsReference(SciReference refer, System.String newName)
		{
			SciDirectiveAsSciReference directiveReference = (SciDirectiveAsSciReference) ((SplitReference) refer).OriginalReference; 
			SciElement searchedElement = refer.ReferencedElement;
			SciElement currentElement = directiveReference.ReferencedElement;
			StringBuilder sb = new StringBuilder();
			while (!searchedElement.Equals(currentElement))
			{
				sb.Insert(0, currentElement.Name).Insert(0, '.');
				currentElement = scope2element(currentElement.ContainingScope);
			}
			sb.Insert(0, newName); // prepend new type/namespace name
            // The renamed element's own scope is skipped here, since its name has already been
            // replaced by newName.
            currentElement = scope2element(currentElement.ContainingScope);
			while (currentElement != null)
			{
				sb.Insert(0, '.').Insert(0, currentElement.Name);
				currentElement = scope2element(currentElement.ContainingScope);
			}
			return changeReference(directiveReference.Directive, sb.ToString());
		}

        /// <summary>
        /// Namespace declarations map to their namespace, and other elements map to themselves; any
        /// other scope yields null, which ends the walks in changeDirectiveAsReference.
        /// </summary>
        private static SciElement scope2element(SciScope scope)
        {
            if (scope is SciElement)
            {
                return (SciElement) scope;
            }
            if (scope is SciNamespaceDeclaration)
            {
                return ((SciNamespaceDeclaration) scope).Namespace;
            }
            return null;
        }
		
		
		/// <summary>
		/// Rebuilds the whole initializer text with the reference replaced, parses it as a new
		/// expression and queues it as an initializer change. If the reference is the whole
		/// initializer, newText is used as it is.
		/// </summary>
		public override SciTextPositions changeReferenceInInitializer(SciExpression refExp, SciExpression topExpr, System.String topExprText, SciVariable var, System.String newText)
		{
			StringBuilder strBuilder = new StringBuilder();
			if (topExpr.Equals(refExp))
			{
				strBuilder.Append(newText);
			}
			else
			{
				// construct the initializer with changed name of reference
				SciTextPositions poss = topExpr.Positions;
				SciTextPositions refPoss = refExp.Positions;
				if (SciTools.isValid(poss) && SciTools.isValid(refPoss))
				{
					// Offsets are made relative to the initializer's start so they index into
					// topExprText; the end offset is treated as exclusive. Example: for "a + old *
					// 2" starting at 100 with old at 104–107, relStart is 4 and relEnd 7, giving
					// "a + " + newText + " * 2".
					int initStartOffset = poss.StartOffset;
					int refStartOffset = refPoss.StartOffset;
					int refEndOffset = refPoss.EndOffset;
					int relStart = refStartOffset - initStartOffset;
					int relEnd = refEndOffset - initStartOffset;
					strBuilder.Append(topExprText.Substring(0, (relStart) - (0)));
					strBuilder.Append(newText);
					System.String afterRef = topExprText.Substring(relEnd);
                    if (!String.IsNullOrEmpty(afterRef))
                    {
                        strBuilder.Append(afterRef);
                    }
				}
			}
			try
			{
				// A parse failure throws SciGenericFactoryException, which is caught below. In
				// that case, or when the variable refuses the new expression, nothing is queued
				// and SciTextPositions.NULL is returned.
				SciExpression newExpr = refExp.Project.GetGenericFactory().NewExpression(strBuilder.ToString());
				if (var.CanSetInitialValue(newExpr))
				{
					// At commit the whole initializer is replaced by newExpr; the returned range
					// is that of the old initializer until then.
					SciInitChange initChange = new SciInitChange(this, var, topExpr, newExpr);
					declarativeChanges.Add(initChange);
					return new SciTextPositions(initChange.StartOffset, initChange.EndOffset);
				}
			}
			catch (SciGenericFactoryException)
			{
				/* NOP */
			}
			return SciTextPositions.NULL;
		}
		
		
		public override void changeFutureReference(SciElementGetter toTraverse, int referenceIndex, System.String newText)
		{
			// The reference is found only at commit, by its index among the element's references.
			// It goes in the deep list so that its resulting changeReference call runs before the
			// textual changer commits.
			FutureReferenceChange futChange = new FutureReferenceChange(this, toTraverse, referenceIndex, newText);
			sciDeepChanges.Add(futChange);
		}

		// commiting

		public override void commit()
		{
		    // Deep changes run first because future-reference changes call changeReference, and
		    // the body edits that produces are flushed by textualChanger.commit right after. Each
		    // list is cleared after it runs, so a later commit does not apply the same changes
		    // again.
		    foreach (Change change in sciDeepChanges)
		    {
		        change.change();
		    }
		    sciDeepChanges.Clear();

			textualChanger.commit();

			foreach (Change declarativeChange in declarativeChanges)
			{
			    declarativeChange.change();
			}
		    declarativeChanges.Clear();
		}
		
		public override bool renameElement(SciElement element, System.String newName)
		{
			// Elements of IMPORT kind are not recorded as affected files here.
			if (element.Kind != SciElementKind.IMPORT)
			{
				addAffectedFile(element.ContainingFile);
			}
			// The name is registered before any change is queued, so reference and directive
			// changes built afterwards, and those resolved at commit, see the new name through
			// getNewElementName.
			registerNewName(element, newName);
			// local variable or catch parameter must be renamed in textChange, because it can be used several time 
			// in body and all references can not be presented in IR
			if (SciTools.isLocalVariable(element) || SciTools.isCatchParameter(element))
			{
				// Local variables and catch parameters are renamed as body text, using replacement
				// text from the language helper; this path returns false, while a queued rename
				// returns true.
				textualChanger.changeTextInBody(element, LanguageHelperAccess.getLanguageHelper(element).renameLocalVariable(newName, (SciVariable) element));
			}
			else
			{
				ElementRenameChange renameEl = new ElementRenameChange(this, element, newName);
				declarativeChanges.Add(renameEl);
				return true;
			}
			return false;
		}
		
		public override void moveClass(SciClass sourceClass, SciNamespace destinationNamespace)
		{
			// A null class or namespace makes this a silent no-op.
			if (sourceClass != null && destinationNamespace != null)
			{
				MoveClassChange change = new MoveClassChange(this, sourceClass, destinationNamespace);
				declarativeChanges.Add(change);
			}
		}
		
		public override void  relocateInClass(SciClass container, System.String subjectSignature, System.String anchorSignature, bool before)
		{
			// The members are given by signature and are looked up only when the change is
			// applied.
			RelocateInClassChange change = new RelocateInClassChange(this, container, subjectSignature, anchorSignature, before);
			declarativeChanges.Add(change);
		}
		
		public override void  ensureForward(SciObject anchor, SciClass needed)
		{
			// Either argument being null makes this a silent no-op.
			if (anchor != null && needed != null)
			{
				EnsureForwardChange change = new EnsureForwardChange(this, anchor, needed);
				declarativeChanges.Add(change);
			}
		}
		
		public override void resetExplicitImplementation(SciMember member, System.String newText)
		{
		    // C# members are renamed, VB.NET members are left alone, and any other language value
		    // also does nothing; the comparisons are case-sensitive.
		    if (member.Language.Equals("csharp"))
		    {
		        renameElement(member, newText);
		    }
		    else if (member.Language.Equals("vbnet"))
		    {
		        // not allowed / already done for VB
		    }
		}
		
		/// <summary>
		/// Registers new name to rename the element.
		/// Should be called before changing any references on the 'element',
		/// otherwise it would fail findCorrespondingElement.
		/// </summary>
		/// <param name="element">element to rename
		/// </param>
		/// <param name="name">new name for the element
		/// </param>
		protected internal virtual void registerNewName(SciElement element, System.String name)
		{
			// A second registration for the same element replaces the first.
			newElementNames[element] = name;
		}
		
		
		protected internal override System.String getNewElementName(SciElement element)
		{
			// Example: class Foo registered as Bar, and its constructor Foo has no entry of its
			// own, so the result is Bar. An element with no entry anywhere keeps its current name.
			System.String newName = (System.String) newElementNames[element];
			// A function named after its containing class (a constructor) with no registered
			// name of its own inherits the new name of that class.
			if (newName == null && element.Kind == SciElementKind.FUNCTION)
			{
				SciClass owner = ((SciMethod) element).ContainingClass;
				// Whether names are compared case-sensitively depends on the element's language.
				if (String.Equals(element.Name, owner.Name, LanguageHelperAccess.getLanguageHelper(element).CaseSensitive ? StringComparison.Ordinal : StringComparison.InvariantCultureIgnoreCase))
				{
					newName = (System.String) newElementNames[owner];
				}
			}
			if (newName == null)
			{
				newName = element.Name;
			}
			return newName;
		}
		
		
		public override void findOrCreateImport(SciNamespaceDeclaration nspDecl, System.String nspName)
		{
			// Null or empty names are ignored, and so is a namespace equal to the declaration's
			// own, compared by the language's case rule.
			if (nspDecl == null || nspName == null || nspName.Length == 0)
				return ;
			bool sameNamespace = LanguageHelperAccess.getLanguageHelper(nspDecl).CaseSensitive
				? nspDecl.Namespace.QualifiedName.Equals(nspName)
				: nspDecl.Namespace.QualifiedName.Equals(nspName, StringComparison.InvariantCultureIgnoreCase);
			if (sameNamespace)
				return ;
			SciNamespace nsp = nspDecl.Project.FindNamespace(nspName);
			
			// The postfix is appended as one more dotted segment; for example "A.B" with postfix
			// "C" becomes "A.B.C". An empty postfix leaves the name unchanged.
			System.String suffix = SciTools.getNamespaceDeclPostfix(SciTools.getNamespaceDeclarationToPaste(nsp), nspDecl.Project);
			if (suffix.Length > 0)
				nspName = nspName + '.' + suffix;

			// A directive is queued only if none for the final name is already in the declaration,
			// so repeated calls before commit can each queue one.
			if (SciTools.getDirectiveIfPresent(nspDecl, nspName) == null)
			{
				SciFile file = nspDecl.ContainingFile;
				SciAddImportChange change = new SciAddImportChange(this, file, nspName);
				declarativeChanges.Add(change);
			}
		}

		#region Nested types

	    /// <summary>
	    /// Clears the OVERRIDES property of a member when applied; its offsets are the member's
	    /// current positions.
	    /// </summary>
	    private class AnonymousClassChange:Change
		{
			public virtual int StartOffset
			{
				get
				{
					return member.Positions.StartOffset;
				}
				
			}
			public virtual int EndOffset
			{
				get
				{
					return member.Positions.EndOffset;
				}
				
			}
			public virtual int EndColumn
			{
				get
				{
					throw new System.SystemException("The method or operation is not implemented.");
				}
				
			}
			public virtual int EndLine
			{
				get
				{
					throw new System.SystemException("The method or operation is not implemented.");
				}
				
			}
			public virtual int StartColumn
			{
				get
				{
					throw new System.SystemException("The method or operation is not implemented.");
				}
				
			}
			public virtual int StartLine
			{
				get
				{
					throw new System.SystemException("The method or operation is not implemented.");
				}
				
			}
			public NonDeepChangerImpl Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}
			private NonDeepChangerImpl enclosingInstance;
			private SciMember member;
			public AnonymousClassChange(SciMember member, NonDeepChangerImpl enclosingInstance)
			{
				this.member = member;
				this.enclosingInstance = enclosingInstance;
			}
			public virtual void  change()
			{
				member.SciProperties[SciProperty.OVERRIDES] = false;
			}
		}

	    /// <summary>
	    /// Replaces the text of a method's whole parameter list with the prepared string when
	    /// applied.
	    /// </summary>
	    private class OperationParametersChange : Change
	    {
	        public virtual int StartOffset
	        {
	            get { return operation.Positions.StartOffset; }
	        }

	        public virtual int EndOffset
	        {
	            get { return operation.Positions.EndOffset; }
	        }

	        public virtual int EndColumn
	        {
	            get { throw new SystemException("The method or operation is not implemented."); }
	        }

	        public virtual int EndLine
	        {
	            get { throw new SystemException("The method or operation is not implemented."); }
	        }

	        public virtual int StartColumn
	        {
	            get { throw new SystemException("The method or operation is not implemented."); }
	        }

	        public virtual int StartLine
	        {
	            get { throw new SystemException("The method or operation is not implemented."); }
	        }

	        private SciMethod operation;
	        private System.String text;

	        internal OperationParametersChange(SciMethod operation, System.String text)
	        {
	            this.operation = operation;
	            this.text = text;
	        }

	        public virtual void change()
	        {
	            SciParameterList parameterList = operation.ParameterList;
	            parameterList.Text = text;
	        }
	    }

	    /// <summary>
	    /// Hands the move to SciGateAccess.Gate when applied; its offsets come from
	    /// getSafePositions of the class.
	    /// </summary>
	    private class MoveClassChange:Change
		{
			public virtual int StartOffset
			{
				get
				{
					return SciTools.getSafePositions(sourceClass).StartOffset;
				}
				
			}
			public virtual int EndOffset
			{
				get
				{
					return SciTools.getSafePositions(sourceClass).EndOffset;
				}
				
			}
			public virtual int EndColumn
			{
				get
				{
					throw new System.SystemException("The method or operation is not implemented.");
				}
				
			}
			public virtual int EndLine
			{
				get
				{
					throw new System.SystemException("The method or operation is not implemented.");
				}
				
			}
			public virtual int StartColumn
			{
				get
				{
					throw new System.SystemException("The method or operation is not implemented.");
				}
				
			}
			public virtual int StartLine
			{
				get
				{
					throw new System.SystemException("The method or operation is not implemented.");
				}
				
			}
			public NonDeepChangerImpl Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}
			private NonDeepChangerImpl enclosingInstance;
			private SciClass sourceClass;
			private SciNamespace destinationNamespace;
			internal MoveClassChange(NonDeepChangerImpl enclosingInstance, SciClass sourceClass, SciNamespace destinationNamespace)
			{
				this.enclosingInstance = enclosingInstance;
				this.sourceClass = sourceClass;
				this.destinationNamespace = destinationNamespace;
			}
			public virtual void  change()
			{
				SciGateAccess.Gate.moveClass(sourceClass, destinationNamespace);
			}
		}

        /// <summary>
        /// Moves one member next to another within a class. Both members are found by signature
        /// when applied, and a container that is null or deleted is skipped.
        /// </summary>
        private sealed class RelocateInClassChange : Change
        {

            public int StartOffset
            {
                get { return SciTools.getSafePositions(container).StartOffset; }
            }

            public int EndOffset
            {
                get { return SciTools.getSafePositions(container).EndOffset; }
            }

            public int EndColumn
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public int EndLine
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public int StartColumn
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public int StartLine
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public NonDeepChangerImpl Enclosing_Instance
            {
                get { return enclosingInstance; }
            }

            private NonDeepChangerImpl enclosingInstance;
            private SciClass container;
            private System.String subjectSignature;
            private System.String anchorSignature;
            private bool before;

            internal RelocateInClassChange(NonDeepChangerImpl enclosingInstance, SciClass container,
                                         System.String subjectSignature, System.String anchorSignature, bool before)
            {
                this.enclosingInstance = enclosingInstance;
                this.container = container;
                this.subjectSignature = subjectSignature;
                this.anchorSignature = anchorSignature;
                this.before = before;
            }

            public void change()
            {
                if (container != null && !container.Deleted)
                {
                    SciMember subject = SciUtil.findMemberBySignature(container, subjectSignature);
                    SciMember anchor = SciUtil.findMemberBySignature(container, anchorSignature);
                    // Copying happens only if the current order differs from the one asked for.
                    // Example: before is true, subject at 50 and anchor at 10, so 50 < 10 is
                    // false, the values differ, and the subject is copied before the anchor; a
                    // subject already at 5 is left alone.
                    if (subject != null && anchor != null && before != (subject.Positions.StartOffset < anchor.Positions.StartOffset))
                    {
                        enclosingInstance.copyMember(subject, container, anchor, before, true);
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the project's language helper is a SciDelphiHelper; with any other
        /// helper, applying it does nothing.
        /// </summary>
        private sealed class EnsureForwardChange : Change
        {

            public int StartOffset
            {
                get { return SciTools.getSafePositions(anchor).StartOffset; }
            }

            public int EndOffset
            {
                get { return SciTools.getSafePositions(anchor).EndOffset; }
            }

            public int EndColumn
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public int EndLine
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public int StartColumn
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public int StartLine
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public NonDeepChangerImpl Enclosing_Instance
            {
                get { return enclosingInstance; }
            }

            private NonDeepChangerImpl enclosingInstance;
            private SciObject anchor;
            private SciClass needed;

            internal EnsureForwardChange(NonDeepChangerImpl enclosingInstance, SciObject anchor, SciClass needed)
            {
                this.enclosingInstance = enclosingInstance;
                this.anchor = anchor;
                this.needed = needed;
            }

            public void change()
            {
                SciLanguageHelper lh = anchor.Project.GetLanguageHelper();
                if (lh is SciDelphiHelper)
                {
                    ((SciDelphiHelper) lh).EnsureForward(anchor, needed);
                }
            }
        }

        /// <summary>
        /// Changes a reference that is found by its position among an element's references only
        /// when applied. Its offsets are fixed at 0 because no reference is known when it is
        /// queued.
        /// </summary>
        private sealed class FutureReferenceChange : Change
        {

            public int StartOffset
            {
                get { return 0; }
            }

            public int EndOffset
            {
                get { return 0; }
            }

            public int EndColumn
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public int EndLine
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public int StartColumn
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public int StartLine
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public NonDeepChangerImpl Enclosing_Instance
            {
                get { return enclosingInstance; }
            }

            private NonDeepChangerImpl enclosingInstance;
            private SciElementGetter toTraverse;
            private int referenceIndex;
            private System.String newText;

            internal FutureReferenceChange(NonDeepChangerImpl enclosingInstance, SciElementGetter toTraverse, int referenceIndex,
                                         System.String newText)
            {
                this.enclosingInstance = enclosingInstance;
                this.toTraverse = toTraverse;
                this.referenceIndex = referenceIndex;
                this.newText = newText;
            }

            public void change()
            {
                SciElement element = toTraverse.Element;
                // A one-element array acts as an out slot that the visitor fills in.
                SciReference[] refToChange = new SciReference[1];
                element.VisitReferences(new SciReferenceVisitor(new AnonymousClassSciReferenceVisitor(refToChange, this).visitReference));
                // The one-argument changeReference is used, so only the textual and directive
                // paths can handle the found reference.
                enclosingInstance.changeReference(refToChange[0], newText);
            }

            private class AnonymousClassSciReferenceVisitor
            {
                private SciReference[] refToChange;
                /// <summary>
                /// Starts at -1 so that the first visited reference has index 0. referenceIndex is zero-based,
                /// and if it is out of range the slot stays null.
                /// </summary>
                private int count = -1;
                private FutureReferenceChange enclosingInstance;

                public AnonymousClassSciReferenceVisitor(SciReference[] refToChange, FutureReferenceChange enclosingInstance)
                {
                    this.refToChange = refToChange;
                    this.enclosingInstance = enclosingInstance;
                }

                public NonDeepChangerImpl.FutureReferenceChange Enclosing_Instance
                {
                    get { return enclosingInstance; }
                }

                public void visitReference(SciReference refer)
                {
                    // Example: for referenceIndex 2, count becomes 0, 1, 2 over the first three
                    // visits, and the third reference is stored; later visits do not match.
                    count++;
                    if (enclosingInstance.referenceIndex == count)
                    {
                        refToChange[0] = refer;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the element's Name to the new name when applied; its offsets come from
        /// getSafePositions of the element.
        /// </summary>
        private class ElementRenameChange : Change
        {
            public virtual int StartOffset
            {
                get { return SciTools.getSafePositions(element).StartOffset; }
            }

            public virtual int EndOffset
            {
                get { return SciTools.getSafePositions(element).EndOffset; }
            }

            public virtual int EndColumn
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public virtual int EndLine
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public virtual int StartColumn
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public virtual int StartLine
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public NonDeepChangerImpl Enclosing_Instance
            {
                get { return enclosingInstance; }
            }

            private NonDeepChangerImpl enclosingInstance;
            private System.String newName;
            private SciElement element;

            internal ElementRenameChange(NonDeepChangerImpl enclosingInstance, SciElement element, System.String newName)
            {
                this.enclosingInstance = enclosingInstance;
                this.newName = newName;
                this.element = element;
            }

            public virtual void change()
            {
                element.Name = newName;
            }
        }

        /// <summary>
        /// Sets the text of a member's interface member list; the cast requires the project's
        /// language helper to be a SciVBNetHelper, or an InvalidCastException is thrown.
        /// </summary>
        private class ImplementsListChange : Change
        {
            public virtual int StartOffset
            {
                get { return SciTools.getSafePositions(member).StartOffset; }
            }

            public virtual int EndOffset
            {
                get { return SciTools.getSafePositions(member).EndOffset; }
            }

            public virtual int EndColumn
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public virtual int EndLine
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public virtual int StartColumn
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public virtual int StartLine
            {
                get { throw new SystemException("The method or operation is not implemented."); }
            }

            public NonDeepChangerImpl Enclosing_Instance
            {
                get { return enclosingInstance; }
            }

            private NonDeepChangerImpl enclosingInstance;
            private System.String newText;
            private SciMember member;

            internal ImplementsListChange(NonDeepChangerImpl enclosingInstance, SciMember member, System.String newText)
            {
                this.enclosingInstance = enclosingInstance;
                this.newText = newText;
                this.member = member;
            }

            public virtual void change()
            {
                SciVBNetHelper helper = ((SciVBNetHelper) member.Project.GetLanguageHelper());
                helper.GetInterfaceMemberList(member).SetText(newText);
            }
        }

	    /// <summary>
	    /// Offsets are read from the positions field, which each subclass sets in its constructor
	    /// and may replace in change().
	    /// </summary>
	    private abstract class SciChangeBase : Change
	    {
	        public abstract void change();

	        public virtual int StartOffset
	        {
	            get { return positions.StartOffset; }
	        }

	        public virtual int EndOffset
	        {
	            get { return positions.EndOffset; }
	        }

	        public virtual int EndColumn
	        {
	            get { throw new SystemException("The method or operation is not implemented."); }
	        }

	        public virtual int EndLine
	        {
	            get { throw new SystemException("The method or operation is not implemented."); }
	        }

	        public virtual int StartColumn
	        {
	            get { throw new SystemException("The method or operation is not implemented."); }
	        }

	        public virtual int StartLine
	        {
	            get { throw new SystemException("The method or operation is not implemented."); }
	        }

	        protected internal SciTextPositions positions;
	    }

        /// <summary>
        /// Either writes a given text into an alias or import directive, or builds the text at
        /// commit from a class and the names registered by then.
        /// </summary>
        private class SciDirectiveChange : SciChangeBase, Change
        {
            public NonDeepChangerImpl Enclosing_Instance
            {
                get { return enclosingInstance; }
            }

            private NonDeepChangerImpl enclosingInstance;
            private SciDirective dir;
            private SciClass cls2change;
            private System.String newText;

            internal SciDirectiveChange(NonDeepChangerImpl enclosingInstance, SciDirective dir, SciClass cls2change)
            {
                this.enclosingInstance = enclosingInstance;
                this.dir = dir;
                this.cls2change = cls2change;
                positions = dir.Positions;
            }

            internal SciDirectiveChange(NonDeepChangerImpl enclosingInstance, SciDirective dir, System.String newText)
            {
                this.enclosingInstance = enclosingInstance;
                this.dir = dir;
                this.newText = newText;
                positions = dir.Positions;
            }

            override public void change()
            {
                // A change with neither text nor class deletes the directive.
                if (newText == null)
                {
                    if (cls2change == null)
                    {
                        dir.Delete();
                        return ;
                    }
                    // Example: class Inner nested in Outer in namespace N.M, with Outer registered
                    // as Outer2, gives "Inner", then "Outer2.Inner", then "N.M.Outer2.Inner". The
                    // namespace part is its current qualified name; only class names go through
                    // getNewElementName.
                    StringBuilder sb = new StringBuilder(enclosingInstance.getNewElementName(cls2change));
                    SciClass cls = cls2change.ContainingClass;
                    while (cls != null)
                    {
                        sb.Insert(0, '.').Insert(0, enclosingInstance.getNewElementName(cls));
                        cls2change = cls;
                        cls = cls.ContainingClass;
                    }
                    System.String contNsp = cls2change.ContainingNamespace.QualifiedName;
                    if (contNsp != null && !contNsp.Equals(""))
                    {
                        sb.Insert(0, '.').Insert(0, contNsp);
                    }
                    // The built text is kept in newText, so the directive is updated through the
                    // same switch below.
                    newText = sb.ToString();
                }
                // Only alias and import directives are edited; other kinds are left as they are.
                switch (dir.Kind)
                {
                    
                    case SciDirectiveKind.ALIAS:
                        ((SciAliasDirective) dir).NamespaceOrTypeName = newText;
                        break;
                    
                    case SciDirectiveKind.IMPORT:
                        ((SciUsingDirective) dir).NamespaceName = newText;
                        break;
                    
                    default:
					    break; // do nothing
                }
            }
        }

        /// <summary>
        /// Applies a declared reference change through the inherited changeReference; positions
        /// start as the reference's own and become the inherited result after change().
        /// </summary>
        private class SciRefChange : SciChangeBase, Change
        {
            public NonDeepChangerImpl Enclosing_Instance
            {
                get { return enclosingInstance; }
            }

            private NonDeepChangerImpl enclosingInstance;
            private SciReference refer;
            private SciElement el2change;

            internal SciRefChange(NonDeepChangerImpl enclosingInstance, SciReference refer, SciElement el2change)
            {
                this.enclosingInstance = enclosingInstance;
                this.refer = refer;
                this.el2change = el2change;
                positions = refer.Positions;
            }

            override public void change()
            {
                positions = enclosingInstance.superChangeReferencedElement(refer, el2change);
            }
        }

        /// <summary>
        /// Replaces a variable's initial value; positions start as the old initializer's and become
        /// the new one's after it is set.
        /// </summary>
        private class SciInitChange : SciChangeBase, Change
        {
            public NonDeepChangerImpl Enclosing_Instance
            {
                get { return enclosingInstance; }
            }

            private NonDeepChangerImpl enclosingInstance;
            private SciVariable var;
            private SciExpression newInit;

            internal SciInitChange(NonDeepChangerImpl enclosingInstance, SciVariable var, SciExpression oldInit,
                                 SciExpression newInit)
            {
                this.enclosingInstance = enclosingInstance;
                this.var = var;
                this.newInit = newInit;
                positions = oldInit.Positions;
            }

            override public void change()
            {
                var.InitialValue = newInit;
                positions = var.InitialValue.Positions;
            }
        }

        /// <summary>
        /// Adds an import directive to a file when applied; positions start as the file's own.
        /// </summary>
        private class SciAddImportChange : SciChangeBase, Change
        {
            public NonDeepChangerImpl Enclosing_Instance
            {
                get { return enclosingInstance; }
            }

            private NonDeepChangerImpl enclosingInstance;
            private SciFile file;
            private System.String nspName;

            internal SciAddImportChange(NonDeepChangerImpl enclosingInstance, SciFile file, System.String nspName)
            {
                this.enclosingInstance = enclosingInstance;
                this.file = file;
                this.nspName = nspName;
                positions = file.Positions;
            }

            override public void change()
            {
                // The language helper chooses how the directive is pasted into the file and then
                // creates it in that mode.
                int usingMode = LanguageHelperAccess.getLanguageHelper(file).getDirectivePastingMode(nspName, file);
                SciDirective directive = LanguageHelperAccess.getLanguageHelper(file).createUsingDirective(nspName, file.Project, usingMode);
                // If no directive is created, nothing happens. If one is created, positions take
                // its range even when CanPaste refuses it and it is not pasted.
                if (directive != null)
                {
                    if (file.CanPaste(directive, null, false))
                    {
                        file.Paste(directive, null, false);
                    }
                    positions = directive.Positions;
                }
            }
        }

	    #endregion
	}
}
