/*
 * Implements the behaviour shared by declarations in the program model. Names and qualified names
 * are fetched lazily from SourceAccessor and cached. Effective modifiers are derived once from the
 * declared mask, the parent's kind and language-specific rules, then cached and read by the
 * boolean flag properties. Per-analysis audit data is stored in a table keyed by the data's
 * runtime type, and attributes are reparented to the declaration when it is constructed. Static
 * helpers turn arrays of references into arrays of resolved declarations, dropping those that do
 * not resolve.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.dataflow;
using com.elrevia.sapient.internals.core;
using com.elrevia.sapient.internals.dataflow.known;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.internals.apt
{
	public abstract class AptDeclarationImpl : AptObjectImpl, AptDeclaration
	{
		/// <summary>
		/// Holds -1 until Modifiers first computes the effective mask; after that the cached value
		/// is returned, and later addDeclaredModifiers calls are not reflected in it.
		/// </summary>
		protected internal int modifiersMask = -1;
		/// <summary>
		/// Maps an audit data's runtime Type to the instance; it is created by the first
		/// setAuditData and dropped by reset.
		/// </summary>
		protected internal System.Collections.Hashtable auditData;
		private string myLazyName = null;
		private string myLazyFQN = null;
		/// <summary>
		/// The modifiers given to the constructor plus any addDeclaredModifiers bits; Modifiers
		/// starts from this value.
		/// </summary>
		protected internal int declaredModifiersMask;
		protected internal AptAttribute[] attributes;
		private AptComment docComment;

		public abstract void analyze(AptAnalyzer analyzer);

		public string Name
		{
			get
			{
				// SourceAccessor is asked once; if it returns null, it is asked again on the next
				// read.
				if (myLazyName == null)
				{
					myLazyName = SourceAccessor.getName(this);
				}
				return myLazyName;
			}
		}

		public virtual string QualifiedName
		{
			get
			{
				if (myLazyFQN == null)
				{
					myLazyFQN = SourceAccessor.getQualifiedName(this);
				}
				return myLazyFQN;
			}
		}

		public virtual int Modifiers
		{
			get
			{
				if (modifiersMask == - 1)
				{
					modifiersMask = declaredModifiersMask;

					// Declaring both bits of 48 (32 and 16) together adds CALLED_ALWAYS, the bit
					// that Const tests; both bits of 8208 (8192 and 16) do the same.
					if ((modifiersMask & 48) == 48)
					{
						modifiersMask |= CALLED_ALWAYS;
					}

					if ((modifiersMask & 8208) == 8208)
					{
						modifiersMask |= CALLED_ALWAYS;
					}

					AptObject parent = getParent();
					int parentKind = parent != null? parent.Kind : - 1;

					// Every member of an enum gets CALLED_ALWAYS; enum constants also get 49, that
					// is bits 32, 16 and 1.
					if (parentKind == AptObject_Fields.ENUM_DECLARATION)
					{
						modifiersMask |= CALLED_ALWAYS;
						if (this is AptEnumConstantImpl)
						{
							modifiersMask |= 49;
						}
					}

					// Interface members get fixed bits by their sort, then lose bit 8 and gain bit
					// 1; for example, a method declared with 0 ends with 33792 | 1 = 33793 before
					// the language rules run.
					if (parentKind == AptObject_Fields.INTERFACE_DECLARATION)
					{
						if (this is AptMethod || this is AptProperty)
						{
							modifiersMask |= 33792;
						}
						else if (this is AptClass)
						{
							modifiersMask |= 16;
						}
						else
						{
							modifiersMask |= 2096;
						}
						modifiersMask &= ~(8);
						modifiersMask |= 1;
					}

					// these rules are language specific
					switch (Language)
					{
						// With none of bits 1, 2 or 4 set, bit 8 is added; methods without bits 2,
						// 16 or 32 become virtual through BY_REF; enums nested in a class gain 16.
						case 1:
							if ((modifiersMask & 7) == 0)
							{
								modifiersMask |= 8;
							}
							if (((modifiersMask & 50) == 0) && kind == AptObject_Fields.METHOD_DECLARATION)
							{
								modifiersMask |= BY_REF;
							}
							if (parentKind == AptObject_Fields.CLASS_DECLARATION && Kind == AptObject_Fields.ENUM_DECLARATION)
							{
								modifiersMask |= 16;
							}
							break;

						case 32:
							// Classes, structs and enums nested in a class or struct gain bit 16.
							if ((parentKind == AptObject_Fields.CLASS_DECLARATION || parentKind == AptObject_Fields.STRUCT_DECLARATION) && (Kind == AptObject_Fields.CLASS_DECLARATION || Kind == AptObject_Fields.STRUCT_DECLARATION || Kind == AptObject_Fields.ENUM_DECLARATION))
							{
								modifiersMask |= 16;
							}
							bool predicate;
							// predicate is false only for methods and variables whose parent is a
							// package, kind 1 or 0, or absent (-1). Such members always end with
							// bit 16, and trade bit 1 for bit 8 when 16 was already set or the
							// package is declared UNNAMED; for example, a method declared with 0
							// and no parent ends with 16.
							if (this is AptMethod || this is AptVariable)
							{
								switch (parentKind)
								{
									case AptObject_Fields.PACKAGE_DECLARATION:
									case 1:
									case 0:
									case -1:
										predicate = false;
										break;
									default:
										predicate = true;
										break;
								}
							}
							else
							{
								predicate = true;
							}
							if (!predicate)
							{
								if ((modifiersMask & 16) == 16)
								{
									modifiersMask |= 8;
									modifiersMask &= ~(1);
								}
								else
								{
									if ((parentKind == AptObject_Fields.PACKAGE_DECLARATION) && ((((AptPackage)parent).DeclaredModifiers & AptModifier_Fields.UNNAMED) == AptModifier_Fields.UNNAMED))
									{
										modifiersMask |= 8;
										modifiersMask &= ~(1);
									}
									modifiersMask |= 16;
								}
							}
							bool predicate2;
							// Classes in those same top-level positions change only when their
							// package is declared UNNAMED, trading bit 1 for bit 8.
							if (this is AptClass)
							{
								switch (parentKind)
								{
									case AptObject_Fields.PACKAGE_DECLARATION:
									case 1:
									case 0:
									case -1:
										predicate2 = false;
										break;
									default:
										predicate2 = true;
										break;
								}
							}
							else
							{
								predicate2 = true;
							}
							if (!predicate2)
							{
								if ((parentKind == AptObject_Fields.PACKAGE_DECLARATION) && ((((AptPackage) parent).DeclaredModifiers & AptModifier_Fields.UNNAMED) == AptModifier_Fields.UNNAMED))
								{
									modifiersMask |= 8;
									modifiersMask &= ~(1);
								}
							}
							// Variables whose parent is a method or kind 20 gain bit 2 and lose
							// bit 1.
							if (this is AptVariable && (parentKind == AptObject_Fields.METHOD_DECLARATION || parentKind == 20))
							{
								modifiersMask |= 2;
								modifiersMask &= ~(1);
							}
							break;

						case 2:
						case 4:
						case 8:
						case 16:
							// Methods and properties with either bit of 5120 (4096 or 1024) become
							// virtual through BY_REF; a dot in the name then adds 36865, and bit
							// 16777216 adds 36864.
							if ((modifiersMask & 5120) != 0 && (this is AptMethod || this is AptProperty))
							{
								modifiersMask |= BY_REF;
							}
							if ((this is AptMethod || this is AptProperty) && Name.IndexOf(".") >= 0)
							{
								modifiersMask |= 36865;
							}
							if ((modifiersMask & 16777216) != 0)
							{
								modifiersMask |= 36864;
							}
							// attribute mapping
							for (int i = 0; attributes != null && i < attributes.Length; i++)
							{
								AptClass attrClass = attributes[i].AttributeClass;
								if (attrClass != null)
								{
									string annQualifiedName = attrClass.QualifiedName;
									// Only a MethodImplAttribute argument that references a
									// variable named Synchronized adds 64; NonSerializedAttribute
									// adds FOREVER_LOOP, which Transient tests; attributes whose
									// class does not resolve are skipped.
									if ("System.Runtime.CompilerServices.MethodImplAttribute".Equals(annQualifiedName))
									{
										// Process MethodImpl attributes
										AptExpression[] param = attributes[i].Parameters;
										if (param != null)
										{
											for (int j = 0; j < param.Length; j++)
											{
												AptVariable referencedVar = param[j].ReferencedVariable;
												if (referencedVar != null && "Synchronized".Equals(referencedVar.Name))
												{
													modifiersMask |= 64;
												}
											}
										}
									}
									else if ("System.NonSerializedAttribute".Equals(annQualifiedName))
									{
										// Process NonSerialized attribute
										modifiersMask |= FOREVER_LOOP;
									}
								}
							}

							// With no access bits (15), declared or set by the rules above, the
							// member becomes private (2).
							if ((modifiersMask & 15) == 0)
							{
								modifiersMask |= 2;
							}

							bool pred;
							// Classes, structs and enums nested in a class, struct or module gain
							// bit 16; all other combinations leave the mask as it is.
							switch (parentKind)
							{
								case AptObject_Fields.CLASS_DECLARATION:
								case AptObject_Fields.STRUCT_DECLARATION:
								case AptObject_Fields.MODULE_DECLARATION:
									pred = !(Kind == AptObject_Fields.CLASS_DECLARATION || Kind == AptObject_Fields.STRUCT_DECLARATION || Kind == AptObject_Fields.ENUM_DECLARATION);
									break;
								default:
									pred = true;
									break;
							}
							if (!pred)
							{
								modifiersMask |= 16;
							}

							// Methods placed directly in a module gain bit 16 as well.
							if (parentKind == AptObject_Fields.MODULE_DECLARATION && Kind == AptObject_Fields.METHOD_DECLARATION)
							{
								modifiersMask |= 16;
							}

							// Delegates get the same 33792 bits that interface methods receive
							// above.
							if (Kind == AptObject_Fields.DELEGATE_DECLARATION)
							{
								modifiersMask |= 33792;
							}
							break;
					}
				}
				return modifiersMask;
			}
		}

		public int DeclaredModifiers
		{
			get
			{
				return declaredModifiersMask;
			}
		}

		public bool Public
		{
			get
			{
				return (Modifiers & AptModifier_Fields.PUBLIC) != 0;
			}
		}

		public bool Protected
		{
			get
			{
				return (Modifiers & AptModifier_Fields.PROTECTED) != 0;
			}
		}

		public bool Internal
		{
			get
			{
				return (Modifiers & AptModifier_Fields.INTERNAL) != 0;
			}
		}

		public bool Private
		{
			get
			{
				return (Modifiers & AptModifier_Fields.PRIVATE) != 0;
			}
		}

		public bool Static
		{
			get
			{
				return (Modifiers & AptModifier_Fields.STATIC) != 0;
			}
		}

		public bool Final
		{
			get
			{
				return (Modifiers & AptModifier_Fields.FINAL) != 0;
			}
		}

		public bool Const
		{
			get
			{
				return (Modifiers & CALLED_ALWAYS) != 0;
			}
		}

		public bool Mutable
		{
			get
			{
				return (Modifiers & AptModifier_Fields.MUTABLE) != 0;
			}
		}

		public bool Unsafe
		{
			get
			{
				return (Modifiers & OUTPUT) != 0;
			}
		}

		public bool ReadOnly
		{
			get
			{
				return (Modifiers & ASSIGNED) != 0;
			}
		}

		public bool Synchronized
		{
			get
			{
				return (Modifiers & AptModifier_Fields.SYNCHRONIZED) != 0;
			}
		}

		public bool Override
		{
			get
			{
				return (Modifiers & FALL_THROUGH) != 0;
			}
		}

		public bool Virtual
		{
			get
			{
				return (Modifiers & BY_REF) != 0;
			}
		}

		public bool Volatile
		{
			get
			{
				return (Modifiers & AptModifier_Fields.VOLATILE) != 0;
			}
		}

		public bool Transient
		{
			get
			{
				return (Modifiers & FOREVER_LOOP) != 0;
			}
		}

		public bool Native
		{
			get
			{
				return (Modifiers & EXECUTED_ONCE_LOOP) != 0;
			}
		}

		public bool Abstract
		{
			get
			{
				return (Modifiers & ZERO_ITERATIONS_LOOP) != 0;
			}
		}

		public bool OutParameter
		{
			get
			{
				return (Modifiers & MULTIVAR_DECL) != 0;
			}
		}

		public bool RefParameter
		{
			get
			{
				return (Modifiers & LOCAL_CLASS) != 0;
			}
		}

		public bool OptionalParametersList
		{
			get
			{
				return (Modifiers & ANONYMOUS_CLASS) != 0;
			}
		}

		public bool Implicit
		{
			get
			{
				return (Modifiers & UNSAFE) != 0;
			}
		}

		public bool Explicit
		{
			get
			{
				return (Modifiers & OBSCURE) != 0;
			}
		}

		public virtual void cleanDeep()
		{
			if (attributes != null && attributes.Length > 0)
			{
				attributes = new AptAttribute[0];
			}
			if (docComment != null)
			{
				docComment = null;
			}
		}

		public override string ToString()
		{
			return Name;
		}

		public override AptObject getParent()
		{
			// Without an explicit parent, SourceAccessor is asked for the enclosing scope on every
			// call; the answer is not stored.
			if (parent == null)
			{
				return SourceAccessor.getScope(this);
			}
			return parent;
		}

		public AptAuditData getAuditData(Type cls)
		{
			// The lookup uses the exact Type as key, so data stored under a subclass type is not
			// found by its base type; with no table the result is null.
			return auditData == null? null : (AptAuditData) auditData[cls];
		}

		public void setAuditData(AptAuditData data)
		{
			if (auditData == null)
			{
				auditData = new System.Collections.Hashtable();
			}
			// Keyed by runtime type, so storing a second instance of the same type replaces the
			// first.
			auditData[data.GetType()] = data;
		}

		public void removeAuditData(Type cls)
		{
			if (auditData != null)
			{
				auditData.Remove(cls);
			}
		}

		public AptComment getDocumentationComment()
		{
			return docComment;
		}

		public void setDocumentationComment(AptComment comment)
		{
			docComment = comment;
		}

		public AptAttribute[] getAttributes()
		{
			return attributes;
		}

		public void setAttributes(AptAttribute[] attributes)
		{
			this.attributes = attributes;
		}

		public override void visit(AptVisitor visitor)
		{
			visitor.visitDeclaration(this);
		}

		public override void visitChildren(AptVisitor visitor)
		{
			visitor.visit(attributes);
		}

		public bool isTopScope()
		{
			// Reads bit 8 of the inherited mask field, not of Modifiers.
			return (mask & 8) != 0;
		}

		protected internal AptDeclarationImpl(int kind, object ast, AptAttribute[] attributes, int modifiersMask) : base(kind, ast)
		{
			this.attributes = attributes;
			if (attributes != null)
			{
				for (int i = 0; i < attributes.Length; i++)
				{
					// Only AptObjectImpl attributes are reparented; attributes of other types are
					// left untouched.
					if (attributes[i] is AptObjectImpl)
					{
						((AptObjectImpl) attributes[i]).setParent(this);
					}
				}
			}
			declaredModifiersMask = modifiersMask;
		}

		public override void reset()
		{
			base.reset();

			// Only audit data is dropped here; the cached name, qualified name and modifiers
			// survive a reset.
			auditData = null;
		}

		public override bool Equals(object o)
		{
			// Identity equality, paired with the identity hash code below, so two distinct objects
			// are never equal.
			return this == o;
		}

		public override int GetHashCode()
		{
			return GetIdentityHashCode();
		}

		public static AptClass[] resolveClassReferences(AptClassReference[] refs)
		{
			// References whose ClassDeclaration is null are dropped, so three references with one
			// unresolved yield a two-element array.
			if (refs.Length == 0)
			{
				return new AptClass[0];
			}
			else
			{
				SafeArrayList l = new SafeArrayList(refs.Length);
				for (int i = 0; i < refs.Length; i++)
				{
					AptClass cls = refs[i].ClassDeclaration;
					if (cls != null)
					{
						l.add(cls);
					}
				}
				return (AptClass[]) l.toArray(new AptClass[l.size()]);
			}
		}

		public static AptDeclaration[] resolveDeclarationReferences(AptDeclarationReference[] refs)
		{
			if (refs == null || refs.Length == 0)
			{
				return new AptDeclaration[0];
			}
			else
			{
				JobControl jobCtrl = StaticAnalyzer.Instance.JobControl;
				SafeArrayList l = new SafeArrayList(refs.Length);
				for (int i = 0; i < refs.Length; i++)
				{
					// The job is polled once per reference; on cancellation the loop stops and the
					// declarations resolved so far are returned.
					if (jobCtrl != null)
					{
						jobCtrl.update(0);
						if (jobCtrl.Canceled)
						{
							break;
						}
					}
					AptDeclaration decl = refs[i].Declaration;
					if (decl != null)
					{
						l.add(decl);
					}
				}
				return (AptDeclaration[]) l.toArray(new AptDeclaration[l.size()]);
			}
		}

		public void addDeclaredModifiers(int mask)
		{
			declaredModifiersMask |= mask;
		}
	}
}
