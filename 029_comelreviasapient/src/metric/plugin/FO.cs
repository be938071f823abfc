/*
 * Counts the classes a class refers to through the types of its variables and through the declared
 * exceptions and return types of its methods. measure runs a recursive visitor over the class. Its
 * inner visitor passes each referenced class to addType, which adds it to the one set shared with
 * measure. The value is that set's Count. Null references, classes the measured class derives from
 * and classes in the java.lang or System packages are skipped.
 */
using System;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public class FO : com.elrevia.sapient.core.metric.ClassMetric
	{
		override public void  measure(AptClass type, IMetricResult  result)
		{
      Hashset set = new Hashset();
			type.visit(new AptRecursiveVisitor(new AnonymousClassAptVisitor(type, set, this)));
			result.setValue(set.Count);
		}
		
		private class AnonymousClassAptVisitor:com.elrevia.sapient.apt.AptVisitor
		{
			public AnonymousClassAptVisitor(AptClass type, Hashset set, FO enclosingInstance)
			{
				this.type = type;
				this.set = set;
				this.enclosingInstance = enclosingInstance;
			}
			
			private AptClass type;
			
			private Hashset set;
			
			private FO enclosingInstance;

			override public void  visitVariable(AptVariable var)
			{
				FO.addType(var.getType().ReferencedClass, type, set);
			}
			
			override public void  visitMethod(AptMethod method)
			{
				AptClass[] exs = method.Exceptions;
				for (int i = 0; i < exs.Length; i++)
				{
					FO.addType(exs[i], type, set);
				}
				FO.addType(method.ReturnType.ReferencedClass, type, set);
			}
		}
		
		private static void  addType(AptClass refType, AptClass type, Hashset set)
		{
			if (refType != null && !type.isDerivedFrom(refType) && !isLangClass(refType))
			{
				set.Add(refType);
			}
		}

		/// <summary>
		/// The package name must match exactly, so a class in System.Collections is not treated as
		/// a lang class.
		/// </summary>
		private static bool isLangClass(AptClass cls)
		{
			return cls.getPackage().QualifiedName.Equals("java.lang") || cls.getPackage().QualifiedName.Equals("System");
		}
	}
}
