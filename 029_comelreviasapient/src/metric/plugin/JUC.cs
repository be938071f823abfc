/*
 * Gives each method outside junit.framework.TestCase subclasses a 1 if a test method is reached by
 * recursively searching the methods the reference cache lists for it, and a 0 otherwise. Methods
 * in TestCase subclasses always get 1. checkMethod counts a method as a test method when it is
 * named test*, runTest or setUp and TestCase is on its first-superclass chain. Outcomes are
 * memoized in checkedMethods as isCalled, isChecking or notCalled. For non-test classes the class
 * measure passes the sum and count of the nested method results. Test classes get 100, and both
 * cases are marked not to aggregate.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public class JUC : com.elrevia.sapient.core.metric.MethodMetric
	{
		override public void  measure(com.elrevia.sapient.apt.AptMethod method, IMetricResult result)
		{
			AptClass declType = method.DeclaringClass;
			if (declType != null && !isDerivedFrom(declType, "junit.framework.TestCase"))
			{
				if (proccessReferences(method))
				{
					checkedMethods[method] = isCalled;
					result.setValue(1);
				}
				else
				{
					checkedMethods[method] = notCalled;
					result.setValue(0);
				}
			}
			else
			{
			    if (checkMethod(method))
			    {
			        checkedMethods[method] = isCalled;
			    }
				result.setValue(1);
			}
		}
		
		private bool proccessReferences(AptMethod method)
		{
			IEnumerator references = getReferenceCache().getSelfReferencesDeclaringMethod(method);
			while (references.MoveNext())
			{
				AptMethod refMethod = (AptMethod) references.Current;
				if (refMethod != null)
				{
					// isChecking entries are skipped just like notCalled ones. This ends the
					// recursion on reference cycles, such as A listing B and B listing A.
					if (checkedMethods.ContainsKey(refMethod))
					{
						if (((int) checkedMethods[refMethod]).Equals(isCalled))
						{
							return true;
						}
					}
					else
					{
						checkedMethods[refMethod] = isChecking;
						// The deeper references are searched first, and only then is refMethod
						// itself tested with checkMethod.
						if (proccessReferences(refMethod))
						{
							checkedMethods[refMethod] = isCalled;
							return true;
						}
						else if (checkMethod(refMethod))
						{
							checkedMethods[refMethod] = isCalled;
							return true;
						}
						else
						{
							checkedMethods[refMethod] = notCalled;
						}
					}
				}
			}
			return false;
		}
		
		protected internal bool checkMethod(AptMethod decl)
		{
		    String declName = decl.Name;
		  
		    // Example: testAdd in a class whose first-superclass chain reaches
		    // junit.framework.TestCase returns true. helper in the same class returns false
		    // without the chain being walked.
		    if (declName.StartsWith("test") || declName.Equals("runTest") || declName.Equals("setUp")) 
		    {
		        AptClass declClass = decl.DeclaringClass;
		        Hashset visitedClasses = new Hashset();
				visitedClasses.Add(declClass);
				while (declClass != null)
				{
					if (declClass.QualifiedName.Equals("junit.framework.TestCase"))
					{
						return true;
					}

					AptClass[] superclasses = declClass.getSuperClass();
				    declClass = (superclasses.Length > 0) ? superclasses[0] : null;
				
				    if (declClass == null || visitedClasses.Contains(declClass))
						break;
						
					visitedClasses.Add(declClass);
				}
		    }
		    
		    return false;
		}
		
		override public void  measure(AptClass type, IMetricResult result)
		{
			if (!isDerivedFrom(type, "junit.framework.TestCase"))
			{
				int sumValues = 0;
				int length = 0;
				IMetricResult[] nestedResults = result.Survey.getNestedResults(getDescriptor().Id);
				for (int i = 0; i < nestedResults.Length; i++)
				{
					length++;
					sumValues += nestedResults[i].getValue();
				}
				result.setValue(sumValues, length);
			}
			else
			{
				result.setValue(100);
			}
			result.setNotAggregate();
		}
		
		private static bool isDerivedFrom(AptClass type, String qn)
		{
			Hashset visitedClasses = new Hashset();
			visitedClasses.Add(type);
			while (type != null)
			{
				if (type.QualifiedName.Equals(qn))
				{
					return true;
				}

			    AptClass[] superclasses = type.getSuperClass();
			    type = (superclasses.Length > 0) ? superclasses[0] : null;
		
			    if (type == null || visitedClasses.Contains(type))
					break;
					
				visitedClasses.Add(type);
			}
			return false;
		}
		
		public override void  setDescriptor(IAnalyzerDescriptor descriptor)
		{
            base.setDescriptor(descriptor);
		}
		
		/// <summary>
		/// The memo lives on the metric instance, so it persists across measure calls and is never
		/// cleared here.
		/// </summary>
		private Hashtable checkedMethods = new Hashtable();
		private int isCalled = 1;
		private int isChecking = 0;
		private int notCalled = - 1;
	}
}
