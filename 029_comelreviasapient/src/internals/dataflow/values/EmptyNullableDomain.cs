/*
 * Nullable domain whose isEmpty always returns true, built with zero and null base arguments.
 */
namespace com.elrevia.sapient.internals.dataflow.values{
	public class EmptyNullableDomain:NullableDomain{
		public EmptyNullableDomain(com.elrevia.sapient.apt.AptType compileType):base(0,compileType,null){
		}
		
		public override bool isEmpty(){
			return (true);
		}
	}
}
