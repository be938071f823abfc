/*
 * Models a property or indexer as a variable that carries getter and setter methods and a
 * parameter list. It counts as an indexer when its modifiers contain all the default-property bits
 * or it has at least one parameter. Visiting goes to the property hook, then to the base
 * variable's children, and then to both accessors.
 */
using System;

using AptKinds = com.elrevia.sapient.apt.AptKinds;
using AptModifier_Fields = com.elrevia.sapient.apt.AptModifier_Fields;
using AptAnalyzer = com.elrevia.sapient.apt.AptAnalyzer;
using AptAttribute = com.elrevia.sapient.apt.AptAttribute;
using AptExpression = com.elrevia.sapient.apt.AptExpression;
using AptMethod = com.elrevia.sapient.apt.AptMethod;
using AptProperty = com.elrevia.sapient.apt.AptProperty;
using AptType = com.elrevia.sapient.apt.AptType;
using AptVariable = com.elrevia.sapient.apt.AptVariable;
using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

namespace com.elrevia.sapient.internals.apt
{				
	public class AptPropertyImpl:AptVariableImpl, AptProperty
	{
		private AptMethod getter;
		private AptMethod setter;
		
		private AptVariable[] parameters;
		
		public AptMethod Getter
		{
			get
			{
				return getter;
			}
			
		}
		public AptMethod Setter
		{
			get
			{
				return setter;
			}
			
		}
		public bool Indexer
		{
			get
			{
				// parameters must be non-null here, because its Length is read whenever the
				// modifier test fails.
				return (Modifiers & AptModifier_Fields.PROPERTY_DEFAULT) == AptModifier_Fields.PROPERTY_DEFAULT || parameters.Length > 0;
			}
		}

        public AptVariable[] Parameters
        {
            get
            {
                return parameters;
            }

        }

        public override void visit(AptVisitor visitor)
		{
			visitor.visitProperty(this);
		}
		
		public override void  analyze(AptAnalyzer analyzer)
		{
			analyzer.analyzeProperty(this);
		}
		
		public override void  visitChildren(AptVisitor visitor)
		{
			base.visitChildren(visitor);
			// The getter is visited before the setter, and each is passed on as stored, without a
			// null check.
			visitor.visitDeclaration(getter);
			visitor.visitDeclaration(setter);
            // Not visiting the parameters because it causes
            // visitor to visit parameter scopes twice
		}
		
		public AptPropertyImpl(System.Object ast, AptAttribute[] attributes, int modifiers, AptType type, AptVariable[] parameters, AptMethod getter, AptMethod setter):base(AptKinds.AptProperty, ast, attributes, modifiers, type, null, null)
		{
			this.getter = getter;
			this.setter = setter;
			
			this.parameters = parameters;
		}
	}
}
