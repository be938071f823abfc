/*
 * Turns a local variable into a field of its enclosing class. The constructor rejects variables
 * whose type is unknown, whose declaration declares several variables, or which are declared by a
 * loop. It also records whether the member holding the declaration is static. doChange creates the
 * field, rewrites the variable's references to use the field name, moves the initial value to the
 * chosen initialization place, and finally deletes the local declaration. Usages unwraps split
 * references, so the rewriting works on the original reference expressions.
 */
using System;
using System.Collections;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.searcher;
using com.elrevia.refactoring.plugins.searcher.references;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service;
namespace com.elrevia.refactoring.plugins.introduce
{
	
	internal class IntroduceAttributeChangerVar:IntroduceAttributeChangerBase
	{
		protected internal override SciExpression Expression
		{
			get
			{
				return var.InitialValue; ;
			}
			
		}
		public override IEnumerable Usages
		{
			get
			{
				IEnumerable result;
				
				var usages = new ArrayList();
				// A split reference is replaced by the reference it came from; every other
				// reference is added as it is.
				foreach (SciReference ref_ in searchResults.getReferences())
				{
					var original = ref_;
					if (original is SplitReference)
						original = ((SplitReference) original).OriginalReference;
					usages.Add(original);
				}
				
				result = usages;
                return result;
			}
		}

		private bool shouldBeStaticField;
		private SciVariable var;
		private ReferenceSearchResults searchResults;
		private SciClass cls;
		private SciDeclarationStatement decl;
		
		/// <summary>
		/// Throws RefactoringException before any state is stored. If no declaration statement is
		/// found, decl stays null, no declaration checks run, and shouldBeStaticField stays false.
		/// </summary>
		internal IntroduceAttributeChangerVar(SciVariable var, ReferenceSearchResults searchResults)
		{
			if (var.Type == null)
			{
				throw new RefactoringException(I18n.getInstance().loadString("IntroduceAttribute.cant.recognize.variable.type"));
			}
			
			this.var = var;
			this.searchResults = searchResults;
			this.cls = SciTools.getLocalVarClass(var);
			this.decl = new DeclarationSearcher().search(var) as SciDeclarationStatement;
			if (decl != null)
			{
				if (SciTools.isMultipleDeclaration(decl))
				{
					throw new RefactoringException(I18n.getInstance().loadString("InlineVariableIntroduceField.multydecl"));
				}
				SciObject owner = decl.Owner;
				if (owner is SciLoopStatement)
				{
					throw new RefactoringException(I18n.getInstance().loadString("InlineVariableIntroduceField.loopvar"));
				}
				SciMember containingMember = SciTools.getContainingMember(decl);
				// For example, a local declared inside a static method makes the new field static.
				this.shouldBeStaticField = containingMember != null && containingMember.SciProperties[SciProperty.IsStatic];
			}
		}
		
		/// <summary>
		/// doChange deletes the local declaration, so no reference may be left pointing at the
		/// variable.
		/// </summary>
		public override bool shouldAlwaysReplace()
		{
			return true;
		}
		
		public override bool canReplace()
		{
			return true;
		}
		
		protected internal override void  doChange(string attrName, bool replace, bool declareFinal, bool declareStatic, Visibility visibility, IntroduceAttributeParameters.Initialization initialization, SciObject anchor)
		{
			makeAttribute(cls, var.Type, attrName, declareFinal, declareStatic, visibility, anchor);
			if (replace)
			{
				foreach (SciExpression ref_ in Usages)
				{
					replaceExpression(attrName, ref_);
				}
			}
			// With no initializer, no initialization code is generated and only the field is
			// declared.
			var value = var.InitialValue;
			if (value != null)
			{
				makeInitialization(attrName, cls, initialization, value, decl, declareStatic);
			}
			
			// The declaration is deleted last, after the field exists and the references are
			// rewritten. The same decl found in the constructor is passed on, and it may be null.
			LanguageHelperAccess.getLanguageHelper(var).deleteVariableDeclaration(
				new[] { var}, decl, TextualChanger, false);
		}
		
		public override bool checkParameters(string name)
		{
			// A name is accepted only if the class has no attribute with that name yet.
			return SciUtil.findAttributeByName(cls, name) == null;
		}
		
		public override bool shouldBeStatic()
		{
			return shouldBeStaticField;
		}
	}
}
