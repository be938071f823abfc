using System.Collections;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.changer;
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.introduce
{
	/// <summary>
	/// Makes the field of Introduce Field: the edits inside routine bodies (usages replaced,
	/// initialization, declaration removed) are committed first, then the field is pasted into
	/// the class and, for a constructor initialization, assigned in the constructor.
	/// </summary>
	internal abstract class IntroduceAttributeChangerBase
	{
		private TextualChanger textualChanger = new TextualChanger();
		private SciClass attributeClass;
		private string attributeType;
		private string attributeName;
		private bool attributeStatic;
		private Visibility attributeVisibility;
		private SciObject attributeAnchor;
		private string constructorInitialization;

		/// <summary>
		/// The value the field takes, or null when there is none.
		/// </summary>
		protected internal abstract SciExpression Expression { get; }

		/// <summary>
		/// The expressions the field's name replaces.
		/// </summary>
		public abstract IEnumerable Usages { get; }

		protected internal virtual TextualChanger TextualChanger => textualChanger;

		public abstract bool shouldAlwaysReplace();

		public abstract bool canReplace();

		public abstract bool checkParameters(string name);

		public virtual bool shouldBeStatic()
		{
			return false;
		}

		public virtual bool canBeStatic()
		{
			return true;
		}

		/// <summary>
		/// True when the value reads a local variable or a parameter, which the field's
		/// initialization outside the current routine could not see.
		/// </summary>
		public virtual bool referencesLocal()
		{
			return Expression != null && readsLocal(Expression);
		}

		private static bool readsLocal(SciExpression expr)
		{
			if (expr is SciReferenceExpression)
			{
				SciElement element = ((SciReferenceExpression) expr).ReferencedElement;
				if (element is SciParameter || SciTools.isLocalVariable(element))
					return true;
			}
			foreach (SciExpression op in expr.Operands)
			{
				if (readsLocal(op))
					return true;
			}
			return false;
		}

		public virtual void change(string name, bool replace, bool declareFinal, bool declareStatic, Visibility visibility, IntroduceAttributeParameters.Initialization initialization, SciObject anchor)
		{
			doChange(name, replace, declareFinal, declareStatic, visibility, initialization, anchor);
			textualChanger.commit();
			pasteAttribute();
		}

		protected internal abstract void doChange(string attrName, bool replace, bool declareFinal, bool declareStatic, Visibility visibility, IntroduceAttributeParameters.Initialization initialization, SciObject anchor);

		/// <summary>
		/// Keeps the field to paste into cls once the body edits are committed.
		/// </summary>
		protected internal virtual void makeAttribute(SciClass cls, SciType type, string name, bool declareFinal, bool declareStatic, Visibility visibility, SciObject anchor)
		{
			attributeClass = cls;
			attributeType = type.GetText();
			attributeName = name;
			attributeStatic = declareStatic;
			attributeVisibility = visibility;
			attributeAnchor = anchor is SciMember ? anchor : null;
		}

		protected internal virtual void replaceExpression(string attrName, SciExpression expr)
		{
			textualChanger.changeTextInBody(expr, attrName);
		}

		/// <summary>
		/// Assigns value to the field: in the current routine, before the statement the value
		/// stood in; in the class's constructor; or in the field's declaration.
		/// </summary>
		protected internal virtual void makeInitialization(string attrName, SciClass cls, IntroduceAttributeParameters.Initialization initialization, SciExpression value, SciObject statement, bool declareStatic)
		{
			LanguageHelper helper = LanguageHelperAccess.getLanguageHelper(cls);
			string assignment = helper.createVariableInitialization(attrName, value.GetText());
			if (initialization == IntroduceAttributeParameters.Initialization.CURRENT_METHOD)
			{
				textualChanger.insertTextInBody(statement, assignment + TextUtils.NL, true);
			}
			else if (initialization == IntroduceAttributeParameters.Initialization.CONSTRUCTOR)
			{
				constructorInitialization = assignment;
			}
			else
			{
				attributeType = attributeType + " = " + value.GetText();
			}
		}

		private void pasteAttribute()
		{
			SciClass cls = attributeClass.Project.FindClass(attributeClass.QualifiedName) ?? attributeClass;
			SciField field = (SciField) cls.Project.GetFactory().NewMember(SciElementKind.Field);
			field.Name = attributeName;
			field = (SciField) cls.Paste(field, attributeAnchor, false);
			if (field == null)
				throw new RefactoringException(I18n.getInstance().loadString("Changer.cantPaste", attributeName, cls.Name));
			field.Type.SetText(attributeType);
			if (attributeVisibility != null && !attributeVisibility.match(field) && field.SciProperties.CanSet(attributeVisibility.SciProperty, true))
				field.SciProperties[attributeVisibility.SciProperty] = true;
			if (attributeStatic && field.SciProperties.CanSet(SciProperty.STATIC, true))
				field.SciProperties[SciProperty.STATIC] = true;
			if (constructorInitialization != null)
				initializeInConstructor(cls);
		}

		/// <summary>
		/// Appends the assignment to the class's constructor, or makes one holding it.
		/// </summary>
		private void initializeInConstructor(SciClass cls)
		{
			LanguageHelper helper = LanguageHelperAccess.getLanguageHelper(cls);
			foreach (SciMember member in cls.Members)
			{
				SciMethod method = member as SciMethod;
				if (method != null && member.Kind == SciElementKind.Constructor && method.Body != null)
				{
					TextualChanger changer = new TextualChanger();
					changer.insertTextInBody(method.Body, method.Body.Positions.EndOffset - "end".Length, "  " + constructorInitialization + TextUtils.NL, false);
					changer.commit();
					return;
				}
			}
			SciMember constructor = helper.createConstructorFromText(cls, "begin" + TextUtils.NL + "  inherited;" + TextUtils.NL + "  " + constructorInitialization + TextUtils.NL + "end;", "    ");
			cls.Paste(constructor, null, false);
		}
	}
}
