/*
 * Counts classes in other packages that a class, or all the classes of a package, are
 * import-coupled to. Classes with no package and classes in java.lang or System are skipped. The
 * class form counts every coupling the cache yields. The package form collects the classes in a
 * set, so a class imported by several classes counts once.
 */
using System;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	
	/// <summary>
	/// Number of classes from other packages imported by a class or a package. Only classes within the model
	/// and outside 'java.lang' or 'System' are taken into account.
	/// </summary>
	public class NOED:ClassMetric
	{
        public override void measure(AptClass type, IMetricResult result)
		{
			result.setValue(measureNOED(getReferenceCache(), type));
		}
		
		public override void  measure(AptPackage pack, IMetricResult result)
		{
			result.setValue(measureNOED(getReferenceCache(), pack));
		}
		
		internal static int measureNOED(IReferenceCache cache, AptClass type)
		{
			int res = 0;
			AptPackage pack = type.getPackage();
            var classes = cache.getImportCouplings(type);
            while(classes.MoveNext())
			{
                AptClass expClass = (AptClass)classes.Current;
				AptPackage exp = expClass.getPackage();
				// The null check must stay before isLangClass, which reads the class's package
				// name.
				if (exp != pack && exp != null && !isLangClass(expClass))
				{
					res++;
				}
			}
			return res;
		}
		
		internal static int measureNOED(IReferenceCache cache, AptPackage pack)
		{
            Hashset imports = new Hashset();
            AptClass[] classes = pack.Classes;
			for (int j = 0; j < classes.Length; j++)
			{
                var classImports = cache.getImportCouplings(classes[j]);
                while(classImports.MoveNext())
				{
                    AptClass expClass = (AptClass)classImports.Current;
					AptPackage exp = expClass.getPackage();
					if (exp != pack && exp != null && !isLangClass(expClass))
					{
						imports.Add(expClass);
					}
				}
			}
			return imports.Count;
		}

		private static bool isLangClass(AptClass cls)
		{
			// The package name must match exactly, so subpackages such as java.lang.reflect are
			// still counted.
			return cls.getPackage().QualifiedName.Equals("java.lang")|| cls.getPackage().QualifiedName.Equals("System");
		}
	}
}
