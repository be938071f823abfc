/*
 * String domain that always reports itself empty; equality and inequality propagation return the
 * empty boolean domain whatever the other domain is.
 */
namespace com.elrevia.sapient.internals.dataflow.values{
	public class EmptyStringDomain:StringDomain{
		/// <summary>
		/// The one type is passed as both base type arguments.
		/// </summary>
		public EmptyStringDomain(com.elrevia.sapient.apt.AptType type):base(type,type){
		}
		
		public override bool isEmpty() {
			return (true);
		}
		
		public com.elrevia.sapient.dataflow.values.AptBooleanDomain propagateEQ(com.elrevia.sapient.dataflow.values.AptObjectDomain domain) {
			return (BooleanDomain.getEmpty());
		}
		
		public com.elrevia.sapient.dataflow.values.AptBooleanDomain propagateNE(com.elrevia.sapient.dataflow.values.AptObjectDomain domain) {
			return (BooleanDomain.getEmpty());
		}
	}
}
