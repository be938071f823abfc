using System;
using Elrevia.SCI.Impl.Delphi.DeepObjects;
using Elrevia.SCI.Impl.Delphi.DeepObjects.DeepResolver;
using Elrevia.SCI.Impl.Delphi.resolver;
using Elrevia.SCI.Impl;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.DeepResolver
{
	/// <summary>
	/// Generic type creator that takes a lot of burden off the resolver from
	/// having to handle kinds of types that it was not obviously designed for
	/// All the quirks with specific languages reside here
	/// </summary>
	///<nodoc scope="delphi"/>
	internal class DelphiDeepTypeFactory
	{
		private static DelphiDeepTypeFactory instance;

		/// <summary>
		/// The netmeta type that represents a builtin type.
		/// </summary>
		public const string NET_TYPE_BOOLEAN = "System.Boolean";
		public const string NET_TYPE_SINGLE = "System.Single";
		public const string NET_TYPE_DOUBLE = "System.Double";
		public const string NET_TYPE_DECIMAL = "System.Decimal";
		public const string NET_TYPE_INT64 = "System.Int64";
		public const string NET_TYPE_INT32 = "System.Int32";
		public const string NET_TYPE_CHAR = "System.Char";

		///<nodoc/>
		public static DelphiDeepTypeFactory Instance
		{
			get
			{
				// Created on the first access; every later access returns the same instance.
				if (instance == null)
				{
					instance = new DelphiDeepTypeFactory();
				}

				return instance;
			}
		}

		private DelphiDeepTypeFactory()
		{
		}

		/// <summary>
		/// Creates a type from an element that is known to contain some type reference
		/// that will be used by this type.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="typeReferencedElement"> The element containing the type reference</param>
		/// <returns></returns>
		///<nodoc/>
		public SciType CreateTypeFromReferencedElement(ITypeCreationContext context, SciElement typeReferencedElement)
		{
			// Each call builds a new wrapper; nothing is cached or shared between calls.
			return new DelphiDeepType(context, typeReferencedElement);
		}

		/// <summary>
		/// Creates a type from another SciType.  If you are selecting between two types that have
		/// some relationship to one another you might want a new type for both, or none of them.
		/// This can help when a textual reference is being used versus a more robust type.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="type">The underlying type for this new created type</param>
		/// <returns></returns>
		///<nodoc/>
		public SciType CreateTypeFromType(ITypeCreationContext context, SciType type)
		{
			return new DelphiDeepType(context, type);
		}

		/// <summary>
		/// Create a pointer type
		/// </summary>
		/// <param name="context"></param>
		/// <param name="type">The destination type that this pointer points to</param>
		/// <returns>A type that represents the pointer of the type passed in</returns>
		///<nodoc/>
		public SciType CreatePointerType(ITypeCreationContext context, SciType type)
		{
			return new DelphiDeepType(context, type, true);
		}

		/// <summary>
		/// Create a type to represent a nil type
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		///<nodoc/>
		public SciType CreateNullType(ITypeCreationContext context)
		{
			return new DelphiDeepType(context);
		}

		/// <summary>
		/// Creates a type instance that represents a standard type (a concrete type by qualifiedname) 
		/// </summary>
		/// <param name="context"></param>
		/// <param name="qn"> The qualified name of the type</param>
		/// <returns></returns>
		///<nodoc/>
		private SciType CreateStdType(ITypeCreationContext context, string qn)
		{
			// Returns null, never throws, when the context, its project or the named class is
			// missing, so callers must check the result.
			if (context == null)
			{
				return null;
			}

			if (context.Project == null)
			{
				return null;
			}

			SciElement stdTypeElement = context.Project.FindKnownClass(qn);

			if (stdTypeElement == null)
			{
				return null;
			}

			return new DelphiDeepType(context, stdTypeElement);
		}

		/// <summary>
		/// Creates the type object for the language's Boolean type.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		///<nodoc/>
		public SciType CreateBooleanType(ITypeCreationContext context)
		{
			string typeName;
			// The context must be non-null and its Project must be a DelphiProject here: the cast
			// runs before CreateStdType's null checks, so a null context throws instead of
			// returning null. IsDelphiDotNet decides which of the two names is looked up.
			if (((DelphiProject)context.Project).IsDelphiDotNet)
			{
				typeName = DelphiLanguage.TYPE_BOOL;
			}
			else
			{
				typeName = NET_TYPE_BOOLEAN;
			}
			
			return CreateStdType(context, typeName);
		}

		/// <summary>
		/// Creates the type object for the language's Double type.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		///<nodoc/>
		public SciType CreateExtendedType(ITypeCreationContext context)
		{
			string typeName;
			// Same precondition as CreateBooleanType: a non-null context whose Project is a
			// DelphiProject.
			if (((DelphiProject)context.Project).IsDelphiDotNet)
			{
				typeName = DelphiLanguage.TYPE_DOUBLE;
			}
			else
			{
				typeName = NET_TYPE_DOUBLE;
			}
			
			return CreateStdType(context, typeName);
		}

		/// <summary>
		/// Creates the type object for the language's int type.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		///<nodoc/>
		public SciType CreateIntType(ITypeCreationContext context)
		{
			string typeName;
			// Same precondition as CreateBooleanType: a non-null context whose Project is a
			// DelphiProject.
			if (((DelphiProject)context.Project).IsDelphiDotNet)
			{
				typeName = DelphiLanguage.TYPE_INT;
			}
			else
			{
				typeName = "System.Integer";
			}

			return CreateStdType(context, typeName);
		}

		/// <summary>
		/// Creates the type object for the language's Char type.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		///<nodoc/>
		public SciType CreateCharType(ITypeCreationContext context)
		{
			string typeName;
			// Same precondition as CreateBooleanType: a non-null context whose Project is a
			// DelphiProject.
			if (((DelphiProject)context.Project).IsDelphiDotNet)
			{
				typeName = DelphiLanguage.TYPE_CHAR;
			}
			else
			{
				typeName = NET_TYPE_CHAR;
			}
			
			return CreateStdType(context, typeName);
		}

		/// <summary>
		///  Create a set type, pass in a type that represents the sub type of the set
		/// </summary>
		/// <param name="context"></param>
		/// <param name="of_type"> The type that this set is made up of</param>
		/// <returns></returns>
		///<nodoc/>
		public SciType CreateSetOfType(ITypeCreationContext context, SciType of_type)
		{
			return new DelphiDeepSetType(context, of_type);
		}

		/// <summary>
		/// A generic delphi type that wraps another data structure to make it act like a type
		/// this one is a little bigger, and can be used for many different situations (references
		/// to other elements for example)
		/// </summary>
		class DelphiDeepType : SciType, SciReference
		{
			private ITypeCreationContext context;
			private bool isNullType = false;
			private SciElement referencedElement;
			private SciType type;
			private bool isPointer;
			private SciUserData userData;

			///<nodoc/>
			public DelphiDeepType(ITypeCreationContext context, SciElement referencedElement)
			{
				this.context = context;
				// Leaves type null, which routes ReferencedElement, ReferenceText and
				// GetCanonicalText to this element.
				this.referencedElement = referencedElement;
			}

			///<nodoc/>
			public DelphiDeepType(ITypeCreationContext context, SciType type)
			{
				this.context = context;
				this.type = type;
			}

			///<nodoc/>
			public DelphiDeepType(ITypeCreationContext context, SciType type, bool isPointer)
			{
				this.context = context;
				this.type = type;
				this.isPointer = isPointer;
			}

			///<nodoc/>
			public DelphiDeepType(ITypeCreationContext context)
			{
				this.context = context;
				// A nil type has neither a wrapped type nor an element.
				isNullType = true;
			}

			#region Implementation of SciObject Members

			//--------------------------------
			// Common SciObject Implementation 
			//--------------------------------
			string SciObject.Language
			{
				get
				{
					return context.Language;
				}

			}

			SciProject SciObject.Project
			{
				get
				{
					return context.Project;
				}

			}

			SciFile SciObject.ContainingFile
			{
				get
				{
					return context.ContainingFile;
				}
			}

			SciScope SciObject.ContainingScope
			{
				get
				{
					return context.ContainingScope;
				}
			}

			string SciObject.GetText()
			{
				// Text from the context wins; ReferenceText is used only when the context gives
				// null.
				string ret = context.GetText();

				if (ret != null)
				{
					return ret;
				}

				return ReferenceText;
			}

			bool SciObject.ReadOnly
			{
				get
				{
					return true;
				}
			}

			SciTextPositions SciObject.Positions
			{
				get
				{
					bool valid = false;

					// When the context reports invalid positions, an empty SciTextPositions is
					// returned instead of null.
					SciTextPositions stp = context.GetPositions(out valid);

					if (valid)
					{
						return stp;
					}

					return new SciTextPositions();
				}
			}
			SciUserData SciObject.UserData
			{
				get
				{
					// Created on first use and then kept, so the same user data is returned for
					// the life of this instance.
					if (userData == null)
					{
						userData = new UserData();
					}
					return userData;
				}
			}

			/// <summary>
			/// These objects are read-only: copy, cut and replace yield null, and the Can* checks
			/// all return false.
			/// </summary>
			SciObject SciObject.Copy()
			{
				return null;
			}

			SciObject SciObject.Cut()
			{
				return null;
			}

			bool SciObject.CanCut()
			{
				return false;
			}

			void SciObject.Delete()
			{ }

			bool SciObject.CanDelete()
			{
				return false;
			}

			SciObject SciObject.Replace(SciObject newObj)
			{
				return null;
			}

			bool SciObject.CanReplace(SciObject newObj)
			{
				return false;
			}

			#endregion

			#region Implementation of SciType Members

			string SciType.GetCanonicalText()
			{
				// Order matters: a nil type ignores every other field, and an element-backed type
				// (no wrapped type) never gets the pointer suffix.
				if (isNullType)
				{
					return "nil";
				}

				if (type == null)
				{
					SciElement e = ReferencedElement;
					if (e == null)
					{
						return "";
					}

					return DelphiLanguage.TransformQN2Canonical(e.QualifiedName, e);
				}

				if (isPointer)
				{
					// A pointer adds one "*" per level, so a pointer to a type whose canonical
					// text is "Integer" gives "Integer*", and a pointer to that gives "Integer**".
					return type.GetCanonicalText() + "*";
				}

				return type.GetCanonicalText();
			}

			bool SciType.CanSetText(string text)
			{
				return false;
			}

			void SciType.SetText(string text)
			{ }

			bool SciType.isVoid()
			{
				// A pointer never forwards, so it is never void or an array even when the pointee
				// is.
				if (type != null && !isPointer)
					return type.isVoid();

				return false;
			}

			public bool isArray()
			{
				if (type != null && !isPointer)
					return type.isArray();

				return false;
			}

			bool SciType.isNull()
			{
				if (type != null && !isPointer)
					return type.isNull();

				// Reached for pointers too; it is false for them because only the nil constructor
				// sets isNullType.
				return isNullType;
			}

			SciType SciType.BaseType
			{
				get
				{
					if (type != null)
					{
						// A pointer's base type is the pointee itself; a plain wrapper forwards to
						// the wrapped type's own base type.
						if (isPointer)
							return type;
						return type.BaseType;
					}

					return null;
				}
			}
		
			SciTypeKind SciType.Kind
			{
				get
				{
					// Pointer is tested first, so a pointer to a set or array still reports
					// kPointer rather than the pointee's kind.
					if (isPointer)
					{
						return SciTypeKind.kPointer;
					}
					else if (isNullType)
					{
						return SciTypeKind.kNull;
					}
					else if (type != null)
					{
						return type.Kind;
					}
					else
					{
						// there is no concept of arrays in delphi unmanaged, but arrays of things can be made
						return isArray() ? SciTypeKind.kArray : SciTypeKind.kSimple;
					}
				}
			}

			int SciType.ArrayRank
			{
				get
				{
					// A pointer has rank 0 whatever the pointee's rank is.
					if (isPointer)
						return 0;

					if (type != null)
						return type.ArrayRank;

					return (isArray()) ? 1 : 0;
				}

			}
			#endregion

			public SciElement ReferencedElement
			{
				get
				{
					if (type == null)
					{
						return referencedElement;
					}
					return type.ReferencedElement;
				}

				// The setter ignores the value, matching CanSetReferencedElement returning false.
				set
				{ }
			}

			public bool CanSetReferencedElement(SciElement element)
			{
				return false;
			}

			public string ReferenceText
			{
				get
				{
					if (context == null)
					{
						return "";
					}

					// Fallback order: the wrapped type's reference text, then the element's
					// qualified name, then the owner text. A nil type has neither a type nor an
					// element, so it reaches the owner text.
					if (type != null)
					{
						return type.ReferenceText;
					}
					else
					{
						SciElement e = ReferencedElement;
						if (e != null)
						{
							return e.QualifiedName;
						}
					}

					return context.GetOwnerText();
				}

				set
				{ }
			}

			public bool CanSetReferenceText(string text)
			{
				return false;
			}

			public SciObject Owner
			{
				get
				{
					return context.Owner;
				}
			}

			bool SciType.isConst()
			{
				return false;
			}

			bool SciType.isVolatile()
			{
				return false;
			}
		}

		/// <summary>
		/// Creates a set type, useful when working with set types of different 
		/// kinds.  Getting the canonical text of this type will always give
		/// back the string 'set'
		/// </summary>
		class DelphiDeepSetType : SciType, SciReference
		{
			private ITypeCreationContext context;
			SciType of_type;
			private SciUserData userData;

			///<nodoc/>
			public DelphiDeepSetType(ITypeCreationContext context, SciType of_type)
			{
				this.context = context;
				// May be null; BaseType then returns null and ReferencedElement returns null.
				this.of_type = of_type;
			}

			#region Implementation of SciObject Members

			//--------------------------------
			// Common SciObject Implementation 
			//--------------------------------
			string SciObject.Language
			{
				get
				{
					return context.Language;
				}

			}

			SciProject SciObject.Project
			{
				get
				{
					return context.Project;
				}

			}

			SciFile SciObject.ContainingFile
			{
				get
				{
					return context.ContainingFile;
				}
			}

			SciScope SciObject.ContainingScope
			{
				get
				{
					return context.ContainingScope;
				}
			}

			string SciObject.GetText()
			{
				string ret = context.GetText();

				if (ret != null)
				{
					return ret;
				}

				return ReferenceText;
			}

			bool SciObject.ReadOnly
			{
				get
				{
					return true;
				}
			}

			SciTextPositions SciObject.Positions
			{
				get
				{
					bool valid = false;

					SciTextPositions stp = context.GetPositions(out valid);

					if (valid)
					{
						return stp;
					}

					return new SciTextPositions();
				}
			}
			SciUserData SciObject.UserData
			{
				get
				{
					if (userData == null)
					{
						userData = new UserData();
					}
					return userData;
				}
			}

			SciObject SciObject.Copy()
			{
				return null;
			}

			SciObject SciObject.Cut()
			{
				return null;
			}

			bool SciObject.CanCut()
			{
				return false;
			}

			void SciObject.Delete()
			{ }

			bool SciObject.CanDelete()
			{
				return false;
			}

			SciObject SciObject.Replace(SciObject newObj)
			{
				return null;
			}

			bool SciObject.CanReplace(SciObject newObj)
			{
				return false;
			}

			#endregion

			#region Implementation of SciType Members

			/// <summary>
			/// Always "set", whatever the element type is; the element type is reached through
			/// BaseType.
			/// </summary>
			string SciType.GetCanonicalText()
			{
				return "set";
			}

			bool SciType.CanSetText(string text)
			{
				return false;
			}

			void SciType.SetText(string text)
			{ }

			bool SciType.isVoid()
			{
				return false;
			}

			public bool isArray()
			{
				return false;
			}

			bool SciType.isNull()
			{
				return false;
			}

			SciType SciType.BaseType
			{
				get
				{
					return of_type;
				}
			}

			SciTypeKind SciType.Kind
			{
				get
				{
					return SciTypeKind.kSet;
				}
			}

			int SciType.ArrayRank
			{
				get
				{ 
				    return 0;
				}

			}
			#endregion

			public SciElement ReferencedElement
			{
				get
				{
					if (of_type == null)
					{
						return null;
					}
					// A set with no element type has no referenced element.
					return of_type.ReferencedElement;
				}

				set
				{ }
			}

			public bool CanSetReferencedElement(SciElement element)
			{
				return false;
			}

			public string ReferenceText
			{
				get
				{
					if (context == null)
					{
						return "";
					}

					// Unlike DelphiDeepType, this never consults the element type, so a set's
					// reference text is always the owner text.
					return context.GetOwnerText();
				}

				set
				{ }
			}

			public bool CanSetReferenceText(string text)
			{
				return false;
			}

			SciObject SciReference.Owner
			{
				get
				{
					return context.Owner;
				}
			}

			bool SciType.isConst()
			{
				return false;
			}

			bool SciType.isVolatile()
			{
				return false;
			}

		}

        
	}
}
