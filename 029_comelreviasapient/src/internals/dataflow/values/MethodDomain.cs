using System;

namespace com.elrevia.sapient.internals.dataflow.values {
	/// <summary>
	/// Domain for a method value; it carries only its type and tracks no contents.
	/// </summary>
	public class MethodDomain: ValueDomain, com.elrevia.sapient.dataflow.values.AptMethodDomain, com.elrevia.sapient.dataflow.values.AptValueDomain {
		public override bool Method
		{
			get
			{
				return true;
			}
		}

		private com.elrevia.sapient.apt.AptType type;
		
		public override int ValueType {
			get {
				return 18;
			}
			
		}
		
		/// <summary>
		/// Never reported as full, though it also never narrows.
		/// </summary>
		public override bool FullDomain {
			get {
				return false;
			}
			
		}
		
		public override com.elrevia.sapient.dataflow.values.AptMethodDomain asMethod() {
			return (this);
		}
		
		/// <summary> Returns true is domain is empty
		/// </summary>
		public override bool isEmpty() {
			// A method domain is never empty, so getEmpty gives the same thing as getDefault.
			return (false);
		}
		
		public override com.elrevia.sapient.apt.AptType frontEndType() {
			return (type);
		}
		
		/// <summary> Does this domain equal a given domain?
		/// 
		/// </summary>
		/// <returns> true if this domain equals domain, false otherwise
		/// </returns>
		public override bool equalsValue(com.elrevia.sapient.dataflow.values.AptValueDomain domain) {
			// Two method domains never compare equal, not even with themselves.
			return (false);
		}
		
		/// <summary> Intersects this domain with a given domain
		/// </summary>
		/// <param name="domain">the domain with which to intersect
		/// </param>
		public override com.elrevia.sapient.dataflow.values.AptValueDomain intersect(com.elrevia.sapient.dataflow.values.AptValueDomain domain) {
			// Intersect and join both return this domain unchanged and ignore the argument.
			return (this);
		}
		
		public override string printBrief(int language) {
			return "";
		}
		
		public override com.elrevia.sapient.dataflow.values.AptValueDomain join(com.elrevia.sapient.dataflow.values.AptValueDomain domain) {
			return (this);
		}
		
		public MethodDomain(com.elrevia.sapient.apt.AptType type):base() {
			this.type = type;
		}
		
		public static MethodDomain getDefault(com.elrevia.sapient.apt.AptType type) {
			return new MethodDomain(type);
		}
		
		public static MethodDomain getEmpty(com.elrevia.sapient.apt.AptType type) {
			return new MethodDomain(type);
		}
		
		public override System.Object Clone() {
			// Clone returns null, not a copy; callers must not rely on getting a domain back.
			return null;
		}
	}
}
