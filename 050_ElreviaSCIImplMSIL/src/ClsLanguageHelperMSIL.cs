/*
 * Supplies language-specific services for code read from compiled assemblies, where there is no
 * source text to edit. Almost every member gives a fixed answer: null, false, an empty value, or
 * its input unchanged, and several members throw. The members that do work are short-name
 * extraction from a dotted name, implicit-constructor lookup handed to the reflected class, the
 * default type, and an element's qualified name used as its language form.
 */
namespace Elrevia.SCI.Impl.MSIL
{
	using System;
	using System.Reflection;
	using Elrevia.SCI;
	using System.Collections;


	/// <summary>
	/// Holds no state; most members are explicit interface implementations reachable only through a
	/// SciLanguageHelper reference.
	/// </summary>
	internal class ClsLanguageHelperMSIL : SciLanguageHelper
	{
		string SciLanguageHelper.GetProperty(SciElement element, string key)
		{
			return null;
		}

		/// <summary>
		/// Pointer, array and reference types cannot be built here; callers get null.
		/// </summary>
		SciType SciLanguageHelper.MakePointerType(SciType type)
		{
			return null;
		}

		SciType SciLanguageHelper.MakeArrayType(SciType type, int rank)
		{
			return null;
		}

		SciExpressionList SciLanguageHelper.GetConstructorInitializerList(SciMethod constructor)
		{
			return null;
		}

		void SciLanguageHelper.PackageContextChanged(SciNamespace Package, string oldName)
		{
		}

		/// <summary>
		/// Neither overload counts any type as primitive.
		/// </summary>
		bool SciLanguageHelper.IsPrimitiveType(string type)
		{
			return false;
		}

		bool SciLanguageHelper.IsPrimitiveType(SciType type)
		{
			return false;
		}
		
		/// <summary>
		/// Names are returned unchanged as their presentable form.
		/// </summary>
		string SciLanguageHelper.ConvertMemberQualifiedNameToPresentableForm(string qualifiedName)
		{
			return qualifiedName;
		}

		SciAttributeSection SciLanguageHelper.GetAttributeSection(SciObject anchor, bool before)
		{
			return null;
		}

		void SciLanguageHelper.ProcessPackageRename(SciNamespace Package, string oldName)
		{
		}

		string SciLanguageHelper.InqurePasteName(SciClass sciClass, SciMember sciMember)
		{
			return null;
		}

		IEnumerable SciLanguageHelper.GetDirectiveList(SciScope scope)
		{
			return null;
		}

		/// <summary>
		/// Takes the text after the last dot: "System.Collections.ArrayList" gives "ArrayList", a
		/// name without a dot is returned as is, a trailing dot gives an empty string, and null
		/// gives null.
		/// </summary>
		string SciLanguageHelper.GetShortClassName(string qualifiedName)
		{
			if (qualifiedName == null)
			{ return null; }

			int position = qualifiedName.LastIndexOf('.');

			if (-1 == position)
			{ return qualifiedName; };

			return qualifiedName.Substring(position + 1);
		}

		SciComment SciLanguageHelper.GetComment(SciObject obj, bool before)
		{
			return null;
		}

		SciComment SciLanguageHelper.GetLineComment(SciObject obj)
		{
			return null;
		}

		IEnumerable SciLanguageHelper.GetAllComent(SciFile file)
		{
			return null;
		}

		SciType SciLanguageHelper.MakeReferenceType(SciType type)
		{
			return null;
		}

		string SciLanguageHelper.GetDefaultConstantOfType(string type)
		{
			return null;
		}

		bool SciLanguageHelper.IsVoidType(string type)
		{
			return false;
		}

		string SciLanguageHelper.ConvertMemberSignatureToPresentableForm(string signature, SciClass containingClass)
		{
			return null;
		}

		bool SciLanguageHelper.CanAddAttributeSection(SciObject anchor, bool before)
		{
			return false;
		}

		string SciLanguageHelper.GetDefaultObjectText(string key)
		{
			return null;
		}

		string SciLanguageHelper.SetProperty(SciElement element, string key, string value)
		{
			return null;
		}

		SciAttributeSection SciLanguageHelper.AddAttributeSection(SciObject anchor, bool before)
		{
			return null;
		}

		/// <summary>
		/// Reports every name, including well-formed ones, as invalid.
		/// </summary>
		bool SciLanguageHelper.IsValidIdentifier(string name)
		{
			return false;
		}

		IEnumerable SciLanguageHelper.AllFiles(SciMember sciMember)
		{
			return null;
		}

		IEnumerable SciLanguageHelper.AllFiles(SciClass sciClass)
		{
			return null;
		}

		string SciLanguageHelper.GetPresentableLangaugeName()
		{
			return null;
		}

		/// <summary>
		/// Every argument is reported as passed by value.
		/// </summary>
		SciParameterPassingMode SciLanguageHelper.GetParameterPassingMode(SciExpression argument)
		{
			return SciParameterPassingMode.ByValue;
		}

		/// <summary>
		/// Only reflected classes can supply an implicit constructor; any other class
		/// implementation gets null.
		/// </summary>
		SciMethod SciLanguageHelper.GetImplicitConstructor(SciClass clazz)
		{
			if (clazz is ClsClassLib)
				return ((ClsClassLib)clazz).GetImplicitConstructor();

			return null;
		}

		SciTextPositions SciLanguageHelper.GetAllAttributeSectionsPositions(SciObject element)
		{
			return new SciTextPositions();
		}

		bool SciLanguageHelper.CanSetAllAttributeSectionsText(SciObject element, string newText)
		{
			return false;
		}
		
		void SciLanguageHelper.SetAllAttributeSectionsText(SciObject element, string newText)
		{
		}

		/// <summary>
		/// An empty string rather than null, so appending it adds nothing.
		/// </summary>
		string SciLanguageHelper.GetNamespaceDeclPostfix(SciNamespaceDeclaration nsd)
		{
			return string.Empty;
		}

		/// <summary>
		/// An empty enumerable rather than null, so a loop over the result runs zero times.
		/// </summary>
		IEnumerable SciLanguageHelper.GetParametrizedReferenceParamets(SciReference type)
		{
			return StubEmptyEnumerable.Instance;
		}

		SciReference SciLanguageHelper.GetParametrizedReferenceName(SciReference reference)
		{
			return null;
		}

		SciReference SciLanguageHelper.GetReferenceLeftPartOfMemeberAccess(SciReference sciReference)
		{
			return null;
		}

		string SciLanguageHelper.GetReferenceNamespaceAliaseQualifier(SciReference sciReference)
		{
			return null;
		}

		IEnumerable SciLanguageHelper.GetInheritances(SciClassPart cp)
		{
			return null;
		}

		string SciLanguageHelper.GetQNByAlias(string alias)
		{
			return null;
		}

		/// <summary>
		/// Aliases are not used: the name comes back unchanged here, while GetQNByAlias above
		/// returns null.
		/// </summary>
		string SciLanguageHelper.GetAliasByQN(string qn)
		{
			return qn;
		}

		SciInterfaceMemberList SciLanguageHelper.GetInterfaceMemberList(SciMember method)
		{
			return null;
		}

		string SciLanguageHelper.ConvertToLanguageForm(SciType type, SciScope scope)
		{
			return null;
		}

		/// <summary>
		/// The scope is ignored; the element's qualified name is used as is.
		/// </summary>
		string SciLanguageHelper.ConvertToLanguageForm(SciElement element, SciScope scope)
		{
			return element.QualifiedName;
		}

		/// <summary>
		/// Throws for any class part, so constraints cannot be read through this helper.
		/// </summary>
		IEnumerable SciLanguageHelper.GetClassPartConstraints(SciClassPart classPart)
		{
			throw new Exception();
		}

		/// <summary>
		/// Reports that classes may consist of parts.
		/// </summary>
		bool SciLanguageHelper.hasClassParts
		{
			get{return true; }
		}

		private SciLanguageHelper AsSciLanguageHelper
		{
			get
			{
				return this;
			}
		}


		SciMember SciLanguageHelper.PasteNewMember(SciElementKind kind, SciClass dest, Hashtable options)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		SciElement SciLanguageHelper.PasteNewClass(SciElementKind kind, SciContainer dest, Hashtable options)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Each element is its own real object; the result is a one-element array holding it.
		/// </summary>
		IEnumerable SciLanguageHelper.EnumerateRealObjects(SciElement virtualElement)
		{
			return new SciElement[] { virtualElement} ;

		}


		/// <summary>
		/// Comment editing is not supported: both AddComment overloads and DoesCommentExist throw.
		/// </summary>
		public void AddComment(SciElement sciElement, SciCommentKind commentKind, string text)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void AddComment(SciElement sciElement, string text)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public bool DoesCommentExist(SciElement sciElement, string text)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// The default type is System.Object, built through the project's generic factory.
		/// </summary>
		public SciType GetDefaultType(SciProject project)
		{
			return project.GetGenericFactory().NewType("System.Object");
		}

		/// <summary>
		/// Type resolution is not supported here and throws for every input.
		/// </summary>
		public SciElement ResolveType(SciType t, SciScope s)
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
