/*
 * Object domain that always reports itself empty, handing both the compile and the runtime type to
 * its base.
 */
namespace com.elrevia.sapient.internals.dataflow.values {
	public class EmptyObjectDomain:ObjectDomain {
		public EmptyObjectDomain(com.elrevia.sapient.apt.AptType compileType, com.elrevia.sapient.apt.AptType runtimeType):base(0, compileType, runtimeType) {
		}
		
		/// <summary>
		/// Both propagateEQ and propagateNE ignore their argument and return the empty boolean
		/// domain.
		/// </summary>
		public com.elrevia.sapient.dataflow.values.AptBooleanDomain propagateEQ(com.elrevia.sapient.dataflow.values.AptObjectDomain domain) {
			return (BooleanDomain.getEmpty());
		}
		
		public com.elrevia.sapient.dataflow.values.AptBooleanDomain propagateNE(com.elrevia.sapient.dataflow.values.AptObjectDomain domain) {
			return (BooleanDomain.getEmpty());
		}
		
		public override bool isEmpty() {
			return (true);
		}
	}
}
