/*
 * Models a method, constructor, destructor, delegate or accessor and computes its relations to
 * other methods. Return type, parameters and thrown types come in through the constructor. The
 * body, constructor initializer and known-method info are loaded lazily through SourceAccessor or
 * the model, with flags recording what has been loaded. cleanDeep drops the body and initializer
 * and clears their flags, so the next read reloads them. Overridden and overriding methods are
 * found by walking ancestors or subclasses recursively, matching by signature or, when there is
 * none, by the parent's property name.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow;
using com.elrevia.sapient.internals.core;
using com.elrevia.sapient.internals.dataflow.known;
using com.elrevia.sapient.util;
using Elrevia.Together.InternalAPI.Util;

namespace com.elrevia.sapient.internals.apt
{
	public class AptMethodImpl : AptDeclarationImpl, AptMethod
	{
		private AptTemplateParameter[] templateParameters;
		private AptMethodReference myTemplate;
		private AptMethodReference definition;
		private AptClassReference[] exceptions;
		private AptVariable[] parameters;
		private AptType returnType;
		private string signature = null;
		private AptAttribute[] returnAttributes;
		private AptConstructorInvocationExpression constructorInvocation;
		private AptExpression[] constructorInitialization;
		private AptMethod[] alwaysCalled;
		private AptCompoundStatement body;

		private static AptMethod[] EMPTY_METHOD_SET = new AptMethod[0];
		private static AptClass[] EMPTY_EXCEPTIONS_SET = new AptClass[0];

		public AptClass[] DeclaredExceptions
		{
			get
			{
				// Thrown types are reported only for JAVA_LANGUAGE and CPP_LANGUAGE declarations;
				// all others get a shared empty array.
				return (Language == AptObject_Fields.JAVA_LANGUAGE || Language == AptObject_Fields.CPP_LANGUAGE)? Exceptions : EMPTY_EXCEPTIONS_SET;
			}
		}

		public override AptClass[] Exceptions
		{
			get
			{
				// Resolved again on every read, which drops unresolved references.
				return resolveClassReferences(exceptions);
			}
		}

		public AptType ReturnType
		{
			get
			{
				return returnType;
			}
		}

		public string Signature
		{
			get
			{
				// Computed once by SourceAccessor; a null result is recomputed on the next read.
				if (signature == null)
				{
					signature = SourceAccessor.getMethodSignature(this);
				}
				return signature;
			}
		}

		public bool Constructor
		{
			get
			{
				return kind == AptObject_Fields.CONSTRUCTOR_DECLARATION;
			}
		}

		public bool Destructor
		{
			get
			{
				return kind == AptObject_Fields.DESTRUCTOR_DECLARATION;
			}
		}

		public bool Operator
		{
			get
			{
				return (Modifiers & AptModifier_Fields.OPERATOR) == AptModifier_Fields.OPERATOR;
			}
		}

		public bool Getter
		{
			get
			{
				// For C#, VB.NET, Delphi and MSIL, a method is a getter only when its parent
				// property names it as Getter, and C++ uses the GETTER bit. In every other
				// language, a body that consists of exactly one return of a variable access counts
				// when that access's SelfVariable is true.
				if (Language == AptObject_Fields.CSHARP_LANGUAGE || Language == AptObject_Fields.VBNET_LANGUAGE || Language == AptObject_Fields.DELPHI_LANGUAGE || Language == AptObject_Fields.MSIL_LANGUAGE)
				{
					AptObject parent = getParent();
					return parent is AptProperty && ((AptProperty) parent).Getter == this;
				}
				else if (Language == AptObject_Fields.CPP_LANGUAGE)
				{
					return (Modifiers & AptModifier_Fields.GETTER) == AptModifier_Fields.GETTER;
				}
				else
				{
					// guess whether it's a getter or not
					AptCompoundStatement methodBody = getBody();
					if (methodBody != null)
					{
						AptStatement[] s = methodBody.Statements;
						if (s.Length == 1 && s[0] is AptReturnStatement)
						{
							AptExpression expr = ((AptReturnStatement) s[0]).ReturnExpression;
							if (expr is AptVariableAccessExpression)
							{
								return ((AptVariableAccessExpression) expr).SelfVariable;
							}
						}
					}
					// by default, methods are considered to be non-getters
					return false;
				}
			}
		}

		public bool Setter
		{
			get
			{
				// Setter has no language split: it always asks the parent property.
				AptObject parent = getParent();
				return parent is AptProperty && ((AptProperty) parent).Setter == this;
			}
		}

		public bool Delegate
		{
			get
			{
				return kind == AptObject_Fields.DELEGATE_DECLARATION;
			}
		}

		public AptMethod[] OverriddenClosure
		{
			get
			{
				return getOverridden(true);
			}
		}

		public AptMethod[] OverridersClosure
		{
			get
			{
				return getOverriders(true);
			}
		}

		public AptAttribute[] ReturnAttributes
		{
			get
			{
				return returnAttributes;
			}
		}

		public AptConstructorInvocationExpression ConstructorInvocation
		{
			get
			{
				// While the initializer is marked as not loaded, the method is handed to
				// SourceAccessor.ConstructorInitializer before the field is read.
				if (!isInitInited)
				{
					SourceAccessor.ConstructorInitializer = this;
				}
				return constructorInvocation;
			}
		}

		public AptExpression[] ConstructorInitialization
		{
			get
			{
				if (!isInitInited)
				{
					SourceAccessor.ConstructorInitializer = this;
				}
				return constructorInitialization;
			}
		}

		public AptExpression[] Preconditions
		{
			get
			{
				return new AptExpression[0];
			}
		}

		public AptExpression[] Postconditions
		{
			get
			{
				return new AptExpression[0];
			}
		}

		public IKnownMethod KnownInfo
		{
			get
			{
				if (!isKnownInited)
				{
					// The flag is set before the model call, so the model is asked at most once
					// even if it stores nothing; the result is the audit data keyed by
					// KnownMethod, or null.
					isKnownInited = true;
					if (Model is AptModelImpl)
					{
						((AptModelImpl) Model).KnownInfo = this;
					}
				}

				return (IKnownMethod) getAuditData(typeof(KnownMethod));
			}
		}

		public bool Obscure
		{
			get
			{
				return ((mask & OBSCURE) != 0);
			}
		}

		public AptMethodImpl(int kind, object ast, AptAttribute[] attributes, int modifiers, AptAttribute[] returnAttributes, AptType returnType, AptVariable[] parameters, AptClassReference[] exceptions) : this(kind, ast, attributes, modifiers, returnAttributes, returnType, parameters, exceptions, null, null)
		{
			// The chained constructor marks the initializer as loaded; this overload clears the
			// flag, so the first read of ConstructorInvocation or ConstructorInitialization goes
			// through SourceAccessor.
			isInitInited = false;
		}

		public AptMethodImpl(int kind, object ast, AptAttribute[] attributes, int modifiers, AptAttribute[] returnAttributes, AptType returnType, AptVariable[] parameters, AptClassReference[] exceptions, AptConstructorInvocationExpression constructorInvocation) : this(kind, ast, attributes, modifiers, returnAttributes, returnType, parameters, exceptions, constructorInvocation, null)
		{
		}

		/// <summary>
		/// isInitInited and isBodyInited record whether the initializer and the body are loaded;
		/// isKnownInited makes KnownInfo ask the model only once.
		/// </summary>
		private bool isInitInited = false;
		private bool isBodyInited = false;
		private bool isKnownInited = false;

		public AptMethodImpl(int kind, object ast, AptAttribute[] attributes, int modifiers, AptAttribute[] returnAttributes, AptType returnType, AptVariable[] parameters, AptClassReference[] exceptions, AptConstructorInvocationExpression constructorInvocation, AptExpression[] constructorInitialization) : base(kind, ast, attributes, modifiers)
		{
			this.returnType = returnType;
			this.parameters = parameters;
			this.exceptions = exceptions;
			this.returnAttributes = returnAttributes;
			setInitializer(constructorInvocation, constructorInitialization);
			// parameters must not be null, and each non-null element must be an AptVariableImpl,
			// or the cast throws.
			for (int i = 0; i < parameters.Length; i++)
			{
					if (parameters[i] != null)
					{
						((AptVariableImpl) parameters[i]).setParent(this);
					}
			}

			// setInitializer has already set this flag, so a constructor given null initializers
			// still counts them as loaded.
			isInitInited = true;
		}

		/// <summary>
		/// Lazily loaded parts are dropped and their flags cleared, so the next read of the body or
		/// initializer reloads it from source; parameters and return type stay.
		/// </summary>
		public override void cleanDeep()
		{
			base.cleanDeep();
			if (returnAttributes != null && returnAttributes.Length > 0)
			{
				returnAttributes = new AptAttribute[0];
			}
			if (constructorInvocation != null)
			{
				constructorInvocation = null;
				isInitInited = false;
			}
			if (constructorInitialization != null)
			{
				constructorInitialization = null;
				isInitInited = false;
			}
			if (body != null)
			{
				body = null;
				isBodyInited = false;
			}
		}

		public virtual AptVariable[] getParameters()
		{
			return parameters;
		}

		public virtual void setParameters(AptVariable[] newParameters)
		{
			parameters = newParameters;
		}

		public virtual AptCompoundStatement getBody()
		{
			// The loaded body goes through the virtual setBody, so an override receives it; here a
			// null body from source still counts as loaded.
			if (!isBodyInited)
			{
				AptCompoundStatement methodBody = SourceAccessor.getMethodBody(this);
				setBody(methodBody);
			}
			return body;
		}

		public virtual void setBody(AptCompoundStatement body)
		{
			isBodyInited = true;
			this.body = body;
		}

		public bool isInitializer()
		{
			return kind == AptObject_Fields.CLASS_INITIALIZER_DECLARATION;
		}

		public bool hasSideEffect()
		{
			// Reads bit 128 of the inherited mask field.
			return ((mask & 128) != 0);
		}

		public AptMethod[] getOverridden()
		{
			return getOverridden(false);
		}

		public AptMethod[] getOverridden(bool closure)
		{
			bool onlyImplements = false;
			// Static Java methods override nothing; in C#, VB.NET and Delphi a method without
			// Override only implements, so only interface ancestors are matched.
			if(Language == AptObject_Fields.JAVA_LANGUAGE)
			{
				if(Static)
				{
					return EMPTY_METHOD_SET;
				}
			}
			else if (Language == AptObject_Fields.CSHARP_LANGUAGE || Language == AptObject_Fields.VBNET_LANGUAGE || Language == AptObject_Fields.DELPHI_LANGUAGE)
			{
				onlyImplements = !Override;
			}
			AptObject parent = getParent();
			Hashset overridden = new Hashset();
			// The parent's name is used only when Signature is null, in which case the search
			// looks for a property of that name.
			if (DeclaringClass != null && parent is AptDeclaration)
			{
				buildOverridden(DeclaringClass, ((AptDeclaration) parent).Name, Signature, overridden, closure, onlyImplements);
			}
			// The order follows the hash set's enumeration, not the class hierarchy.
			AptMethod[] m = new AptMethod[overridden.Count];
			int i = 0;
			foreach(AptMethod method in overridden)
			{
				m[i++] = method;
			}
			return m;
		}

		private void buildOverridden(AptClass cls, string name, string signature, Hashset overridden, bool closure, bool onlyImplements)
		{
			buildOverridden(new Hashset(), cls, name, signature, overridden, closure, onlyImplements);
		}

		private void buildOverridden(Hashset antiLoop, AptClass cls, string name, string signature, Hashset overridden, bool closure, bool onlyImplements)
		{
			// antiLoop is shared across the whole recursion, so each ancestor is examined once,
			// even in diamond-shaped or cyclic hierarchies.
			AptClass[] ancestors = cls.getAncestors();
			for (int i = 0; i < ancestors.Length; i++)
			{
				AptClass ancestor = ancestors[i];
				if(antiLoop.Contains(ancestor))
				{
					continue;
				}
				antiLoop.Add(ancestor);
				// An ancestor skipped by onlyImplements is not matched, but its own ancestors are
				// still searched.
				if(!onlyImplements || ancestor.Interface)
				{
					AptDeclaration decl = null;
					if (signature != null)
					{
						decl = ancestor.findMethod(signature, false);
					}
					else
					{
						AptProperty prop = ancestor.findProperty(name, false);
						if (prop != null)
						{
							// For a property match, the accessor of the same sort as this one,
							// getter or setter, is taken.
							decl = Getter? prop.Getter : prop.Setter;
						}
					}
					if (decl != null)
					{
						overridden.Add(decl);
						// Without closure, a matching ancestor's own ancestors are not searched
						// through it; with closure the search goes on past each match.
						if (!closure)
						{
							continue;
						}
					}
				}
				buildOverridden(antiLoop, ancestor, name, signature, overridden, closure, onlyImplements);
			}
		}

		public AptMethod[] getOverriders()
		{
			return getOverriders(false);
		}

		public AptMethod[] getOverriders(bool closure)
		{
			// Non-virtual methods and methods without a declaring class return the shared empty
			// array.
			if (!Virtual || DeclaringClass == null)
			{
				return EMPTY_METHOD_SET;
			}
			Hashset overriders = new Hashset();
			AptObject parent = getParent();
			if (DeclaringClass != null && parent is AptDeclaration)
			{
				buildOverriders(DeclaringClass, ((AptDeclaration) parent).Name, Signature, overriders, closure);
			}
			return (AptMethod[]) overriders.ToArray(typeof(AptMethod));
		}

		private void buildOverriders(AptClass cls, string name, string signature, Hashset overriders, bool closure)
		{
			buildOverriders(new Hashset(), cls, name, signature, overriders, closure);
		}

		private void buildOverriders(Hashset antiLoop, AptClass cls, string name, string signature, Hashset overriders, bool closure)
		{
			// Subclasses come from SourceAccessor, which requires cls to be an AptClassImpl.
			AptClass[] subclasses = SourceAccessor.getSubclasses((AptClassImpl)cls);
			for (int i = 0; i < subclasses.Length; i++)
			{
				AptClass subclass = subclasses[i];
				if(antiLoop.Contains(subclass))
				{
					continue;
				}
				antiLoop.Add(subclass);
				AptDeclaration decl = null;
				if (signature != null)
				{
					decl = subclass.findMethod(signature, false);
				}
				else
				{
					AptProperty prop = subclass.findProperty(name, false);
					if (prop != null)
					{
						decl = Getter? prop.Getter : prop.Setter;
					}
				}
				// A subclass member counts only if it is Java, a virtual C++ member or marked
				// Override; otherwise the search continues below that subclass.
				if (decl != null && (decl.Language == AptObject_Fields.JAVA_LANGUAGE || (decl.Language == AptObject_Fields.CPP_LANGUAGE && decl.Virtual) || decl.Override))
				{
					overriders.Add(decl);
					if (!closure)
					{
						continue;
					}
				}
				buildOverriders(antiLoop, subclass, name, signature, overriders, closure);
			}
		}

		public void setInitializer(AptConstructorInvocationExpression constructorInvocation, AptExpression[] constructorInitialization)
		{
			this.constructorInvocation = constructorInvocation;
			// Each initializer part is reparented to this method and built; every element of
			// constructorInitialization must be an AptObjectImpl for the cast.
			if (constructorInvocation != null)
			{
				((AptObjectImpl) constructorInvocation).setParent(this);
				((AptObjectImpl) constructorInvocation).buildTree();
			}
			this.constructorInitialization = constructorInitialization;
			if (constructorInitialization != null && constructorInitialization.Length > 0)
			{
				for (int i = 0; i < constructorInitialization.Length; i++)
				{
					((AptObjectImpl) constructorInitialization[i]).setParent(this);
					((AptObjectImpl) constructorInitialization[i]).buildTree();
				}
			}

			// The flag is set even when both arguments are null, so no source lookup follows.
			isInitInited = true;
		}

		public AptMethod[] getAlwaysCalledMethods()
		{
			return alwaysCalled;
		}

		public void setAlwaysCalledMethods(AptMethod[] alwaysCalled)
		{
			this.alwaysCalled = alwaysCalled;
		}

		public override void visit(AptVisitor visitor)
		{
			visitor.visitMethod(this);
		}

		public override void analyze(AptAnalyzer analyzer)
		{
			analyzer.analyzeMethod(this);
		}

		public override void visitChildren(AptVisitor visitor)
		{
			base.visitChildren(visitor);
			visitor.visitDeclarations(getParameters());
			// Properties are used instead of fields so that lazy loading runs; the order is
			// attributes, parameters, constructor invocation, initializer expressions, then body.
			if (ConstructorInvocation != null)
			{
				visitor.visitExpression(ConstructorInvocation);
			}
			if (ConstructorInitialization != null)
			{
				for (int i = 0; i < ConstructorInitialization.Length; i++)
				{
					visitor.visitExpression(ConstructorInitialization[i]);
				}
			}
			visitor.visitStatement(getBody());
		}

		public void setTemplateParameters(AptTemplateParameter[] templateParameters)
		{
			this.templateParameters = templateParameters;
		}

		public AptTemplateParameter[] getTemplateParameters()
		{
			// A fresh empty array is returned when none were set, never null.
			return templateParameters == null? new AptTemplateParameter[0] : templateParameters;
		}

		public AptTemplate getReferencedTemplate()
		{
			if (myTemplate != null)
			{
				return myTemplate.Method;
			}
			return null;
		}

		public void setReferencedTemplate(AptMethodReference template)
		{
			myTemplate = template;
		}

		public AptMethod getDefinition()
		{
			// Null until setDefinition supplies a reference.
			if (definition != null)
			{
				return definition.Method;
			}
			return null;
		}

		public void setDefinition(AptMethodReference definition)
		{
			this.definition = definition;
		}
	}
}
