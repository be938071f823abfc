using System;
using System.Collections.Generic;
using Elrevia.Delphi;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI.Impl.Delphi.DeepObjects.DeepResolver;
using Elrevia.SCI.Impl.Delphi.resolver;


namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions
{
	/// <summary>
	/// Represents literal in code, like 1, true, 'aa'
	///</summary>
	class DelphiExpressionLiteral : DelphiExpressionBase, SciConstantExpression
	{
		/// <summary>
		/// Datatype and value of the literal
		/// </summary>
		private Object literalValue;


		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="node">Node kind Node.Kind.Literal</param>
		/// <param name="context">Expression creation context</param>
		/// <param name="literalValue">Is type and value of the literal</param>
		public DelphiExpressionLiteral(IDelphiNode node, ExpressionCreationContext context, Object literalValue)
			: base(node, context)
		{
			// convert character constant which is string in snapi
			if (((Node)node).type.Form == TypeForm.Char
				&& literalValue is string)
			{
				literalValue = ((string)literalValue)[0];
			}

			this.literalValue = literalValue;
			_kind = SciExpressionKind.Literal;
		}

		#region private

		private bool TypeIsNull
		{
			get { return null == literalValue; }
		}

		#endregion

        #region Net To Native Type Mapping
        /// <summary>
        /// Keys are matched case-insensitively and without regard to culture, so "system.int32"
        /// also maps to "System.Integer".
        /// </summary>
        private static readonly Dictionary<string, string> netTypeToNative = fillNetTypeToNative();

        private static Dictionary<string, string> fillNetTypeToNative()
        {
            return new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
				{
					{"System.Int32", "System.Integer"},
					{"System.UInt32", "System.Cardinal"},
					{"System.SByte", "System.Shortint"},
					{"System.Int16", "System.Smallint"},
					{"System.Int64", "System.Int64"},
					{"System.Byte", "System.Byte"},
					{"System.UInt16", "System.Word"},
					{"System.String", "System.String"},
					{"System.Single", "System.Single"},
					{"System.Double", "System.Double"},
					{"System.Char", "System.Char"}
				};
        }

        private string getEnclosingTypeName(object o)
        {
            // The argument is ignored; the name always comes from the type of the parser node.
            return ((Node)MyNode).type.FullName;
        }

        internal static string ConvertQN(string fullName, SciProject prj)
        {
            // Only non-.NET projects get native names; for example "System.UInt32" becomes
            // "System.Cardinal", and names not in the table pass through unchanged.
            if (!((DelphiProject)prj).IsDelphiDotNet)
            {
                if (netTypeToNative.ContainsKey(fullName))
                    return netTypeToNative[fullName];
            }
            return fullName;
        }

		#endregion

		#region Overriden supports
		///<summary>
		///returns valueObject of the literal
		///</summary>
		///<value> value of the literal </value>
		Object SciConstantExpression.Value
		{
			get
			{
				if (TypeIsNull)
					return null;
				return literalValue;
			}
		}

		///<summary>
		/// Returns type of the literal as 'type object' via DelphiDeepTypeFactory
		///</summary>
		protected override SciType CalcType()
		{
			// A null literal value yields the null type instead of a class lookup.
			if (TypeIsNull)
				return DelphiDeepTypeFactory.Instance.CreateNullType(new DelphiDeepTypeCreationContext(this));

			string enclosingTypeName = getEnclosingTypeName(AsSciConstantExpression.Value);

			enclosingTypeName = DelphiLanguage.TransformQN2Canonical(enclosingTypeName, null);
			SciElement element = ((SciObject)this.file).Project.FindKnownClass(enclosingTypeName);
			// When the canonical name has no known class, the literal has no type and null is
			// returned.
			if (element != null)
				return DelphiDeepTypeFactory.Instance.CreateTypeFromReferencedElement(new DelphiDeepTypeCreationContext(this),
					element);

			return null;
		}

		#endregion

		#region Private props
		private SciConstantExpression AsSciConstantExpression
		{
			get
			{
				return this;
			}
		}

		#endregion
	}
}
