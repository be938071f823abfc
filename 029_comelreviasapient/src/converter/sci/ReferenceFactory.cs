/*
 * Builds reference objects that link the APT model back to SCI source elements and resolve them
 * only when they are read. The constructor stores a converter and a language, then publishes
 * itself in a static field. Every nested reference type reaches the converter through that static
 * Instance rather than holding its own copy, so a factory must be constructed before any reference
 * is resolved, and DisposeSingleton clears it. Most references wrap one SCI element and convert it
 * on each read of Declaration, Method, Property, Event or a member list. Namespace member listing
 * calls back into the factory to build class, method and variable references.
 */
using System;
using Elrevia.SCI;
using com.elrevia.sapient.util;
using com.elrevia.sapient.internals.apt;

namespace com.elrevia.sapient.converter.sci
{
	public class ReferenceFactory
	{
		/// <summary>
		/// Holds the most recently constructed factory. It is null before the first construction
		/// and after DisposeSingleton.
		/// </summary>
		private static ReferenceFactory instance = null;
		/// <summary>
		/// The resolving getters of the nested references dereference this property without a null
		/// check, so they need a live factory at the moment they are read, not just when they were
		/// created.
		/// </summary>
		internal static ReferenceFactory Instance
		{
			get
			{
				return instance;
			}
		}
		
		private IConverter converter;
		/// <summary>
		/// Used only by type references, which pass it to getTypeName to choose a language-specific
		/// type name.
		/// </summary>
		private int myLanguage;
		
		/// <summary>
		/// Overwrites the static instance. If two factories exist, every reference, including those
		/// built by the older one, resolves through the newer factory's converter.
		/// </summary>
		public ReferenceFactory(IConverter converter, int language)
		{
			this.converter = converter;
			this.myLanguage = language;
			instance = this;
		}
		
		/// <summary>
		/// Clears only the static pointer. References already handed out keep existing, but their
		/// resolving getters need a factory to be constructed again.
		/// </summary>
		public void DisposeSingleton()
		{
			instance = null;
		}

		/// <summary>
		/// Wraps an APT variable that is already converted, so no converter call is ever made for
		/// it.
		/// </summary>
		public AptVariableReference localVariableReferenceFactory(com.elrevia.sapient.apt.AptVariable var)
		{
			return new AptLocalVariableReferenceImpl(var);
		}
		
		public AptVariableReference variableReferenceFactory(SciVariable sciVariable)
		{
			return new AptVariableReferenceImpl(sciVariable);
		}
		
		/// <summary>
		/// Holds the APT class itself, so resolving it never goes through the converter.
		/// </summary>
		public AptClassReference selfReferenceFactory(com.elrevia.sapient.apt.AptClass aptClass)
		{
			return new AptSelfReferenceImpl(aptClass);
		}
		
		public AptClassReference classReferenceFactory(SciClass sciClass)
		{
			return new AptClassReferenceImpl(sciClass);
		}
		
		public AptDeclarationReference fileReferenceFactory(SciFile sciDecl)
		{
			return new AptCompilationUnitReferenceImpl(sciDecl);
		}

		public AptDeclarationReference elementReferenceFactory(SciElement sciDecl)
		{
			return new AptDeclarationReferenceImpl(sciDecl);
		}
		
		public AptMethodReference methodReferenceFactory(SciFunction sciMethod)
		{
			return new AptMethodReferenceImpl(sciMethod);
		}
		
		/// <summary>
		/// Each call returns a new placeholder. The placeholder has no Equals override, so two of
		/// them never compare equal.
		/// </summary>
		public AptMethodReference defaultInitReferenceFactory()
		{
			return new AptGeneratedInitMethodReferenceImpl();
		}
		
		public AptMethodReference delegateReferenceFactory(SciDelegate sciDelegate)
		{
			return new AptDelegateReferenceImpl(sciDelegate);
		}
		
		public AptEventReference eventReferenceFactory(SciAccessor sciAccessor)
		{
			return new AptEventReferenceImpl(sciAccessor);
		}
		
		public AptPropertyReference propertyReferenceFactory(SciAccessor sciAccessor)
		{
			return new AptPropertyReferenceImpl(sciAccessor);
		}
		
		public AptPropertyReference unknownPropertyReferenceFactory(SciCompoundMember sciMember)
		{
			return new AptUnknownPropertyReferenceImpl(sciMember);
		}
		
		/// <summary>
		/// Captures the factory's language at creation time. A later factory with another language
		/// does not change this reference.
		/// </summary>
		public AptDeclarationReference typeReferenceFactory(com.elrevia.sapient.apt.AptType type)
		{
			return new AptTypeDeclarationReferenceImpl(myLanguage, type);
		}
		
		public AptMembersReference membersReferenceFactory(SciClass sciClass)
		{
			return new AptMembersReferenceImpl(sciClass);
		}

		public AptNamespaceMembersReference namespaceMembersReferenceFactory(SciNamespace sciNamespace)
		{
			return new AptNamespaceMembersReferenceImpl(sciNamespace);
		}

		/// <summary>
		/// Reference to a whole source file. It resolves through convertDeclaration on every read
		/// of Declaration, with no caching here.
		/// </summary>
		private class AptCompilationUnitReferenceImpl : AptDeclarationReference
		{
			protected internal SciFile sciDecl;

			public string QualifiedName
			{
				get
				{
					return sciDecl != null ? sciDecl.QualifiedName : null;
				}
			}
			
			public com.elrevia.sapient.apt.AptDeclaration Declaration
			{
				get
				{
					return ReferenceFactory.Instance.converter.convertDeclaration(sciDecl);
				}
			}
			
			internal AptCompilationUnitReferenceImpl(SciFile sciDecl)
			{
				this.sciDecl = sciDecl;
			}

			public override bool Equals(object o)
			{
				// Both objects must have exactly the same runtime type. The wrapped files are then
				// compared with their own Equals, called on the other reference's file.
				return o != null && this.GetType() == o.GetType() && ((AptCompilationUnitReferenceImpl) o).sciDecl.Equals(sciDecl);
			}

			public override int GetHashCode()
			{
				return sciDecl == null ? 0 : sciDecl.GetHashCode();
			}
		}
		
		/// <summary>
		/// Base for most element references. Subclasses inherit its QualifiedName, its equality and
		/// its hash, and some of them override Declaration.
		/// </summary>
		private class AptDeclarationReferenceImpl : AptDeclarationReference
		{
			protected internal SciElement sciDecl;

			public string QualifiedName
			{
				get
				{
					return sciDecl != null ? sciDecl.QualifiedName : null;
				}
			}
			
			public virtual com.elrevia.sapient.apt.AptDeclaration Declaration
			{
				get
				{
					return ReferenceFactory.Instance.converter.convertDeclaration(sciDecl);
				}
			}
			
			internal AptDeclarationReferenceImpl(SciElement sciDecl)
			{
				this.sciDecl = sciDecl;
			}

			public override bool Equals(object o)
			{
				// A reference whose element is null never equals another reference, even one that
				// also holds null, although both hash to 0.
				return o != null && this.GetType() == o.GetType() && ((AptDeclarationReferenceImpl) o).sciDecl != null && ((AptDeclarationReferenceImpl) o).sciDecl.Equals(sciDecl);
			}

			public override int GetHashCode()
			{
				return sciDecl == null ? 0 : sciDecl.GetHashCode();
			}
		}
		
		/// <summary>
		/// Refers to an APT type rather than an SCI element. Its Declaration is whatever the type
		/// already references, with no converter involved.
		/// </summary>
		private class AptTypeDeclarationReferenceImpl : AptDeclarationReference
		{
			protected internal com.elrevia.sapient.apt.AptType type;
			private int language;

			public string QualifiedName
			{
				get
				{
					// Asks the type for its name in the captured language. If that returns null,
					// it falls back to the referenced declaration's qualified name. If both are
					// missing, the result is null.
					string name = type.getTypeName(language);
					if (name == null && type.ReferencedDeclaration != null)
					{
						name = type.ReferencedDeclaration.QualifiedName;
					}
					return name;
				}
			}

			public com.elrevia.sapient.apt.AptDeclaration Declaration
			{
				get
				{
					return type.ReferencedDeclaration;
				}
			}
			
			internal AptTypeDeclarationReferenceImpl(int language, com.elrevia.sapient.apt.AptType type)
			{
				this.language = language;
				this.type = type;
			}
			
			public override bool Equals(object o)
			{
				// Compares the wrapped types by reference identity, not by Equals. Two distinct
				// but equal type objects therefore give unequal references.
				return o != null && GetType() == o.GetType() && ((AptTypeDeclarationReferenceImpl) o).type == type;
			}
			
			public override int GetHashCode()
			{
				return type.GetHashCode();
			}
		}
		
		/// <summary>
		/// Stands for an init method that has no APT counterpart. Method and Declaration are always
		/// null, and only the name "&lt;init&gt;" identifies it.
		/// </summary>
		private class AptGeneratedInitMethodReferenceImpl : AptMethodReference
		{			
			public com.elrevia.sapient.apt.AptMethod Method
			{
				get
				{
					return null;
				}
			}
			
			public com.elrevia.sapient.apt.AptDeclaration Declaration
			{
				get
				{
					return null;
				}
			}

			public string QualifiedName
			{
				get
				{
					return "<init>";
				}
			}
			
			internal AptGeneratedInitMethodReferenceImpl()
			{
				
			}
		}

		/// <summary>
		/// Method reference built on the shared declaration base, so equality follows the wrapped
		/// SCI function.
		/// </summary>
		private class AptMethodReferenceImpl:AptDeclarationReferenceImpl, AptMethodReference
		{
			public com.elrevia.sapient.apt.AptMethod Method
			{
				get
				{
					// A non-null declaration that is not a method is reported through
					// converter.error, and null is returned. Callers get null both when nothing
					// was converted and when the kind did not match.
					com.elrevia.sapient.apt.AptDeclaration decl = Declaration;
					if (decl is com.elrevia.sapient.apt.AptMethod)
					{
						return (com.elrevia.sapient.apt.AptMethod) decl;
					}
					else
					{
						if (decl != null)
						{
							ReferenceFactory.Instance.converter.error("Wrong APT tree for method reference declaration: " + decl.QualifiedName
								                                          + ReferenceFactory.Instance.converter.kingToString(decl) + " sci:"
								                                          + ReferenceFactory.Instance.converter.sciObjectToString(sciDecl));
						}
						
						return null;
					}
				}
			}
			
			internal AptMethodReferenceImpl(SciFunction sciMethod):base(sciMethod)
			{
			}
		}

		private class AptDelegateReferenceImpl:AptDeclarationReferenceImpl, AptMethodReference
		{
			public com.elrevia.sapient.apt.AptMethod Method
			{
				get
				{
					// A direct cast: a non-method declaration raises InvalidCastException, while a
					// null declaration passes through as null.
					return (com.elrevia.sapient.apt.AptMethod) Declaration;
				}
			}
			
			internal AptDelegateReferenceImpl(SciDelegate sciDelegate)
				: base(sciDelegate)
			{
			}
		}
		
		private class AptVariableReferenceImpl : AptDeclarationReferenceImpl, AptVariableReference
		{
			public com.elrevia.sapient.apt.AptVariable Variable
			{
				get
				{
					// Same cast behaviour as delegates: a null declaration gives null, and any
					// other non-variable type throws.
					return (com.elrevia.sapient.apt.AptVariable) Declaration;
				}
			}
			
			internal AptVariableReferenceImpl(SciVariable sciVariable) :base(sciVariable)
			{
			}
		}
		
		/// <summary>
		/// Wraps one accessor. Declaration is overridden to return the matching accessor method of
		/// the converted property, not the converted accessor element.
		/// </summary>
		private class AptPropertyReferenceImpl : AptDeclarationReferenceImpl, AptPropertyReference
		{
			public com.elrevia.sapient.apt.AptProperty Property
			{
				get
				{
					if (sciDecl != null)
					{
						// Converts the property that owns the accessor, not the accessor itself.
						// The getter and setter references of one property therefore resolve the
						// same property.
						return ReferenceFactory.Instance.converter.convertProperty(((SciAccessor) sciDecl).ContainingMember);
					}
					return null;
				}
			}
			
			public override com.elrevia.sapient.apt.AptDeclaration Declaration
			{
				get
				{
					return Method;
				}
			}
			
			public com.elrevia.sapient.apt.AptMethod Method
			{
				get
				{
					com.elrevia.sapient.apt.AptProperty prop = Property;
					if (prop != null)
					{
						// Only e_Getter selects the getter. Every other accessor kind selects the
						// setter.
						return sciDecl.Kind == SciElementKind.e_Getter ? prop.Getter : prop.Setter;
					}
					return null;
				}
			}
			
			internal AptPropertyReferenceImpl(SciAccessor sciAccessor) :base(sciAccessor)
			{
			}
		}

		/// <summary>
		/// Wraps the whole compound member rather than an accessor. Method and Declaration are
		/// always null, so this reference can only yield the property.
		/// </summary>
		private class AptUnknownPropertyReferenceImpl : AptDeclarationReferenceImpl, AptPropertyReference
		{
			public com.elrevia.sapient.apt.AptProperty Property
			{
				get
				{
					if (sciDecl != null)
					{
						return ReferenceFactory.Instance.converter.convertProperty((SciCompoundMember) sciDecl);
					}
					return null;
				}
			}

			public override com.elrevia.sapient.apt.AptDeclaration Declaration
			{
				get
				{
					return Method;
				}
			}
			
			public com.elrevia.sapient.apt.AptMethod Method
			{
				get
				{
					return null;
				}
			}
			
			internal AptUnknownPropertyReferenceImpl(SciCompoundMember sciProperty)
				: base(sciProperty)
			{
			}
		}
		
		private class AptEventReferenceImpl : AptDeclarationReferenceImpl, AptEventReference
		{
			public com.elrevia.sapient.apt.AptEvent Event
			{
				get
				{
					if (sciDecl != null)
					{
						// Converts the event that owns the accessor. Adder and remover references
						// of one event resolve the same event.
						return ReferenceFactory.Instance.converter.convertEvent(((SciAccessor) sciDecl).ContainingMember);
					}
					return null;
				}
			}
			
			public override com.elrevia.sapient.apt.AptDeclaration Declaration
			{
				get
				{
					return Method;
				}
			}
			
			public com.elrevia.sapient.apt.AptMethod Method
			{
				get
				{
					com.elrevia.sapient.apt.AptEvent evt = Event;
					if (evt != null)
					{
						// Only e_Adder selects AddMethod. Every other accessor kind selects
						// RemoveMethod.
						return sciDecl.Kind == SciElementKind.e_Adder ? evt.AddMethod : evt.RemoveMethod;
					}
					return null;
				}
			}
			
			internal AptEventReferenceImpl(SciAccessor sciAccessor) :base(sciAccessor)
			{
			}
		}
		
		/// <summary>
		/// Holds the APT class directly. It has no Equals override, so two self references are
		/// equal only if they are the same object.
		/// </summary>
		private class AptSelfReferenceImpl : AptClassReference
		{
			private com.elrevia.sapient.apt.AptClass self;

			public com.elrevia.sapient.apt.AptClass ClassDeclaration
			{
				get
				{
					return self;
				}
			}
			
			public com.elrevia.sapient.apt.AptDeclaration Declaration
			{
				get
				{
					return self;
				}
			}
			
			public string QualifiedName
			{
				get
				{
					return self.QualifiedName;
				}
			}
			
			internal AptSelfReferenceImpl(com.elrevia.sapient.apt.AptClass self)
			{
				this.self = self;
			}
		}

		private class AptClassReferenceImpl:AptDeclarationReferenceImpl, AptClassReference
		{
			public com.elrevia.sapient.apt.AptClass ClassDeclaration
			{
				get
				{
					// Cast of the converted declaration: null passes through, and a non-class type
					// throws.
					return (com.elrevia.sapient.apt.AptClass) Declaration;
				}
			}
			
			internal AptClassReferenceImpl(SciClass sciClass)
				: base(sciClass)
			{
			}
		}
		
		/// <summary>
		/// Equality requires only an object of this type, or a subclass, that holds the identical
		/// variable instance.
		/// </summary>
		public class AptLocalVariableReferenceImpl:AptVariableReference
		{
			internal com.elrevia.sapient.apt.AptVariable var;

			public com.elrevia.sapient.apt.AptVariable Variable
			{
				get
				{
					return var;
				}
			}
			
			public com.elrevia.sapient.apt.AptDeclaration Declaration
			{
				get
				{
					return var;
				}
			}
			
			public string QualifiedName
			{
				get
				{
					// Unlike Variable and Declaration, this getter dereferences var, so it needs a
					// non-null variable.
					return var.QualifiedName;
				}
			}
			
			public override bool Equals(object o)
			{
				return o is AptLocalVariableReferenceImpl && ((AptLocalVariableReferenceImpl) o).var == var;
			}
			
			public override int GetHashCode()
			{
				return var == null ? 0 : var.GetHashCode();
			}
			
			internal AptLocalVariableReferenceImpl(com.elrevia.sapient.apt.AptVariable var)
			{
				this.var = var;
			}
		}
		
		private class AptMembersReferenceImpl : AptMembersReference
		{
			protected internal SciClass sciDecl;

			/// <summary>
			/// Converts every member and collects the non-null results. Converted variables are
			/// grouped by source start offset, and each variable in a group with more than one
			/// entry gets its Bits set. Example: variables at offsets 40, 40 and 75 put two into
			/// the 40 group, and both get Bits set, while the one at 75 is left unchanged. Nested
			/// classes are converted and appended after all members.
			/// </summary>
			public com.elrevia.sapient.apt.AptDeclaration[] Declarations
			{
				get
				{
					if (IConverter_Fields.TRACE_CLASS)
						ReferenceFactory.Instance.converter.debug("Convert class members " + (sciDecl).QualifiedName + " class=" + sciDecl.ContainingClass.Name + " hash=" + sciDecl.GetHashCode());
					try
					{
						SafeArrayList decls = new SafeArrayList();
						System.Collections.Hashtable variables = new System.Collections.Hashtable();
						foreach (SciMember m in sciDecl.Members)
						{
							com.elrevia.sapient.apt.AptDeclaration decl = ReferenceFactory.Instance.converter.convertDeclaration(m);
							if (decl != null)
							{
								decls.add(decl);
							}
							
							if (decl is com.elrevia.sapient.apt.AptVariable)
							{
								int pos = decl.Position.StartOffset;
								// Offsets of zero or less are skipped, so variables without a
								// positive start offset are never grouped or marked.
								if (pos > 0)
								{
									var key =  pos;
									Elrevia.Together.InternalAPI.Util.Hashset list = (Elrevia.Together.InternalAPI.Util.Hashset) variables[key];
									if (list == null)
									{
										list = new Elrevia.Together.InternalAPI.Util.Hashset();
										variables[key] = list;
									}
									list.Add(decl);
								}
							}
						}
						
						foreach (Elrevia.Together.InternalAPI.Util.Hashset list in variables.Values)
						{
							if (list.Count > 1)
							{
								foreach (com.elrevia.sapient.internals.apt.AptVariableImpl varTmp in list)
								{
									// Assigns the whole field rather than combining it with its
									// previous value.
									varTmp.Bits = 262144;
								}
							}
						}
						
						foreach (SciClass c in sciDecl.Classes)
						{
							com.elrevia.sapient.apt.AptDeclaration decl = ReferenceFactory.Instance.converter.convertDeclaration(c);
							if (decl != null)
							{
								decls.add(decl);
							}
						}

						// The result lists members first, in member order, then nested classes, in
						// class order.
						return (com.elrevia.sapient.apt.AptDeclaration[]) decls.toArray(new com.elrevia.sapient.internals.apt.AptDeclarationImpl[decls.size()]);
					}
					finally
					{
						// Runs even when a conversion throws, so each traced start is paired with
						// a DONE line.
						if (IConverter_Fields.TRACE_CLASS)
							ReferenceFactory.Instance.converter.debug("DONE");
					}
				}
			}

			internal AptMembersReferenceImpl(SciClass sciDecl)
			{
				this.sciDecl = sciDecl;
			}

			public override bool Equals(object o)
			{
				return o != null && this.GetType() == o.GetType() && ((AptMembersReferenceImpl) o).sciDecl.Equals(sciDecl);
			}

			public override int GetHashCode()
			{
				return sciDecl == null ? 0 : sciDecl.GetHashCode();
			}
		}

		private class AptNamespaceMembersReferenceImpl : AptNamespaceMembersReference
		{
			protected internal SciNamespace sciDecl;

			/// <summary>
			/// Builds references without converting anything. Conversion happens later, when each
			/// reference's Declaration is read.
			/// </summary>
			public com.elrevia.sapient.internals.apt.AptDeclarationReference[] DeclarationReferences
			{
				get
				{
					if (IConverter_Fields.TRACE_PACKAGE)
						ReferenceFactory.Instance.converter.debug("Convert namespace members " + (sciDecl).QualifiedName + " class= hash=" + sciDecl.GetHashCode());
					try
					{
						bool isCUInitialized = false;

						SafeArrayList decls = new SafeArrayList();
						Elrevia.Together.InternalAPI.Util.Hashset all_objects = new Elrevia.Together.InternalAPI.Util.Hashset();
						foreach(SciObject obj in sciDecl.Objects)
						{
							// An object seen before is reported through converter.error and
							// skipped, so each object yields at most one reference.
							if (all_objects.Contains(obj))
							{
								ReferenceFactory.Instance.converter.error("Namespace " + sciDecl.QualifiedName + " contains multiply objects " + ReferenceFactory.Instance.converter.sciObjectToString(obj));
								continue;
							}
							else
								all_objects.Add(obj);

							if (!isCUInitialized && (obj.ContainingFile != null))
							{
								isCUInitialized = true;
							}

							// Checks run in this order and the first match wins. An object that is
							// not a class, function or variable produces no reference.
							if (obj is SciClass)
							{
								decls.add(ReferenceFactory.Instance.classReferenceFactory((SciClass)obj));
							}
							else if (obj is SciFunction)
							{
								decls.add(ReferenceFactory.Instance.methodReferenceFactory((SciFunction)obj));
							}
							else if (obj is SciVariable)
							{
								decls.add(ReferenceFactory.Instance.variableReferenceFactory((SciVariable)obj));
							}
						}

						// Reference order follows the order of the namespace's objects after
						// duplicates are removed.
						return (com.elrevia.sapient.internals.apt.AptDeclarationReference[]) decls.toArray(new com.elrevia.sapient.internals.apt.AptDeclarationReference[decls.size()]);
					}
					finally
					{
						if (IConverter_Fields.TRACE_PACKAGE)
							ReferenceFactory.Instance.converter.debug("DONE");
					}
				}
			}

			internal AptNamespaceMembersReferenceImpl(SciNamespace sciDecl)
			{
				this.sciDecl = sciDecl;
			}

			public override bool Equals(object o)
			{
				// As with the other SCI-backed references, the runtime types must match before the
				// wrapped namespaces are compared with their own Equals.
				return o != null && this.GetType() == o.GetType() && ((AptNamespaceMembersReferenceImpl) o).sciDecl.Equals(sciDecl);
			}

			public override int GetHashCode()
			{
				return sciDecl == null ? 0 : sciDecl.GetHashCode();
			}
		}
	}
}
