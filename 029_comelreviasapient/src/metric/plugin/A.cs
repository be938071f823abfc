/*
 * Measures a package's abstractness: the percentage of its classes that are abstract or
 * interfaces.
 */
namespace com.elrevia.sapient.metric.plugin {
	using AptClass = com.elrevia.sapient.apt.AptClass;
	using AptPackage = com.elrevia.sapient.apt.AptPackage;
	using PackageMetric = com.elrevia.sapient.core.metric.PackageMetric;
	
	/// <over>Name=Package Abstractness</over>
	/// <over>Category=/nopath/Metrics/PackageCharacteristics/PackageAbstraction</over>
	/// <over>Description=The percentage of abstract and interface classes in the package.</over>
	public class A:PackageMetric {
		public override void  measure(AptPackage type, com.elrevia.sapient.core.metric.IMetricResult result) {
			int abstractNum = 0;
			int concreteNum = 0;
			AptClass[] clas = type.Classes;
			// A package with no classes keeps the void value.
			if (clas.Length == 0) {
				return ;
			}
			for (int i = 0; i < clas.Length; i ++) {
				if ((clas[i].Abstract | clas[i].Interface)) {
					abstractNum ++;
				} else {
					concreteNum ++;
				}
			}
			// All concrete gives 0 and all abstract gives 100.
			if (abstractNum == 0) {
				result.setValue(0);
			} else if (concreteNum == 0) {
				result.setValue(100);
			} else {
				// Mixed packages store a fraction, e.g. 1 abstract of 3 rounds to 33.
				result.setValue(abstractNum, abstractNum + concreteNum);
			}
		}
	}
}
