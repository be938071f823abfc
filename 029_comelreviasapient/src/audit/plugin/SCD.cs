using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	/// <summary> This rule detects serializable classes whose attributes are all
	/// static or transient, so that no data of the class is actually
	/// serialized. It also reports serializable classes whose superclass is
	/// neither serializable nor the Object class and has no no-argument
	/// constructor accessible to the class, since such a class cannot be
	/// deserialized.
	/// </summary>
	public class SCD:AuditRuleImpl
	{
		
		public SCD():base(AST_MODEL.DECL)
		{
		}
		
		
	    /// <summary> This method is invoked for all class objects
	    /// in the API tree. The method
	    /// checks if the class is serializable and if so
	    /// checks that there is at least one attribute which is
	    /// not transient and not static.
	    /// * @param type the clazz declaration to check
	    /// </summary>
	    public override void  visitClass(AptClass type)
	    {
	        if (isSerializable(type))
	        {
	            AptVariable[] vars = type.Fields;
				
	            // A serializable class without fields is not reported by the first check.
	            if (vars.Length > 0)
	            {
	                // check whether all attributes are static or transient
	                if (containsAllDeclaration(vars, AptModifier_Fields.STATIC | AptModifier_Fields.TRANSIENT))
	                {
	                    message(type, "AuditSCD.1", new object[]{type});
	                }
	            }
				
	            // check the serialization chain - report a possible problem if
	            // the superclass is not serializable and cannot be constructed
	            // by the class.
	            AptClass[] superClasses = type.getSuperClass();
	            // Only the first superclass is checked.
	            AptClass onlyParent = superClasses.Length > 0?superClasses[0]:null;
	            if (onlyParent != null)
	            {
	                if (!validSuperClass(onlyParent, type))
	                {
	                    message(type, "AuditSCD.2", new object[]{type});
	                }
	            }
	        }
	    }
	    
	    /// <summary> Checks if each of the declaration objects has at least one of the modifier
	    /// flags. The flags are checked with a bitwise AND operation.
	    /// * @param decls the list to check * @param flag the flag to match
	    /// </summary>
	    public bool containsAllDeclaration(AptVariable[] decls, int flag)
	    {
	        for (int i = 0; i < decls.Length; i++)
	        {
	            // True when every declaration has at least one of the flag bits; an empty array
	            // gives true.
	            if ((decls[i].Modifiers & flag) == 0)
	            {
	                return false;
	            }
	        }
	        return true;
	    }
		
	    /// <summary> Checks if an ancestor for serializable subclass fulfills the requirements for 
	    /// being also serializable. This is true if the ancestor is serializable or it
	    /// is the Object class or if it has a no-argument constructor
	    /// accessible by the subclass.
	    /// * @param superClass the superclass - must not be null * @param subClass
	    /// the subclass - presumably we know it is serializable
	    /// </summary>
	    private static bool validSuperClass(AptClass superClass, AptClass subClass)
	    {
	        // is it a Serializable subclass
	        if (isSerializable(superClass))
	            return true;
	        // is it the Object class
	        if (superClass.Object)
	            return true;
	        // does the class have a default constructor accessible by the sub class
	        AptMethod[] constrs = superClass.Constructors;
	        // A no-argument constructor the subclass can reach is enough for deserialization to
	        // construct the superclass part.
	        for (int i = 0; i < constrs.Length; i++)
	        {
	            if (constrs[i].getParameters().Length == 0 && subClass.isSuperclassMemberAccessible(constrs[i]))
	                return true;
	        }
	        return false;
	    }
	    
	    /// <summary> Checks the type against the hierarchy of anestor classes to see if it
	    /// is either serializable or externalizable
	    /// * @param type the one to check
	    /// </summary>
	    private static bool isSerializable(AptClass type)
	    {
	        AptClass[] ancestors = type.getAncestors();
	        for (int i = 0; i < ancestors.Length; i++)
	        {
	            String qname = ancestors[i].QualifiedName;
	            // Either interface anywhere in the ancestors makes the class count as
	            // serializable.
	            if (qname.Equals("java.io.Serializable") || qname.Equals("java.io.Externalizable"))
	                return true;
	        }
	        return false;
	    }
	}
}
