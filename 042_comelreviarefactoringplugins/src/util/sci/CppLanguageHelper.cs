namespace com.elrevia.refactoring.plugins.util.sci
{
	using System;
		using System.Text;
	using Elrevia.SCI;
	
	public class CppLanguageHelper:BaseLanguageHelper
	{
		private const System.String COMMENT_START = "/**";
		private const System.String COMMENT_SYMBOL = " * ";
		private const System.String COMMENT_END = " */";
		
		public override string FqnSeparator
		{
			get
			{
				return "::";
			}
		}
		public override Visibility[] Visibililties
		{
			get
			{
				return new Visibility[]{Visibility.PUBLIC, Visibility.PROTECTED, Visibility.PRIVATE};
			}
		}
		public override string FileExtension
		{
			get
			{
				return null;
			}
		}
		public override System.String SuperKeyword
		{
			get
			{
				return "";
			}
			
		}
		protected internal override string Language
		{
			get
			{
				return "cpp";
			}
		}

		/// <summary>
		/// False when the class declares constructors and all of them are private; a class with
		/// none can be inherited.
		/// </summary>
		public override bool canBeInherited(SciClass cls)
		{
			return !hasOnlyPrivateConstructors(cls);
		}
		/// <summary>
		/// Only methods qualify, and only in classes that can be inherited.
		/// </summary>
		public override bool canBeHiddenOrOverriden(SciMember member)
		{
			return member.Kind == SciElementKind.METHOD && canBeInherited(member.ContainingClass);
		}
		public override bool canBeOverriden(SciMember member)
		{
			return member.Kind == SciElementKind.METHOD && canBeInherited(member.ContainingClass);
		}
		
		public override bool canOverride(SciMember member)
		{
			return member.Kind == SciElementKind.METHOD;
		}
		public override bool canImplement(SciMember member)
		{
			if (!base.canImplement(member))
				return false;
			return canOverride(member);
		}
		
		public override void  makeOverride(SciMember member, bool turnOn)
		{
		}
		
		protected internal override void  fillPrimitiveTypes()
		{
		}
		
		/// <summary>
		/// A field may sit in an interface only when it is both static and const.
		/// </summary>
		public override bool canBeInterfaceMember(SciField attr)
		{
			return attr.SciProperties[SciProperty.STATIC] && attr.SciProperties[SciProperty.CONST];
		}
		
		public override System.String makeDocComment(System.String text, System.String indent)
		{
			System.String orig = base.makeDocComment(text, indent);
			if (orig.Length == 0)
				return orig;

			System.Text.StringBuilder builder = new System.Text.StringBuilder(TextUtils.NL);
			builder.Append(indent).Append(COMMENT_START).Append(orig);
			builder.Append(indent).Append(COMMENT_END).Append(TextUtils.NL);
			return builder.ToString();
		}
		
		
		public override SciElement resolveReference(System.String name, SciScope scope, SciObject owner)
		{
			return null;
		}
		
		/// <summary>
		/// Gives "0" for every type name, array or not.
		/// </summary>
		public  virtual string getDefaultConstantOfType(string typeQualifiedName, SciProject project, string referenceText, bool isArray)
		{
			return "0";
		}
		
		public override System.String getCommentSymbol()
		{
			return COMMENT_SYMBOL;
		}
	}
}
