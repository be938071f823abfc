/*
 * Wraps one value of a DSMultiProperty, whose name it reports as its own. Setting a non-null value
 * replaces it in place, while setting null removes it from the owner; either way the owning
 * element is reported as changed.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignModel.DSModel.Impl
{
	/// <summary>
	/// A single value of a multi property.
	/// </summary>
	internal class DSProperty : IDSProperty
	{
		private string myValue;
		private DSMultiProperty mySource;

		public DSProperty(string sValue, DSMultiProperty source){
			if (sValue != null){
				// A non-null value reuses an interned copy when one exists.
				myValue = string.IsInterned(sValue);
				if (myValue == null){
					myValue = sValue;
				}
			} else {
				myValue = sValue;
			}
			mySource = source;
		}

		public string Name{
			get {
				return mySource.Name;
			}
		}

		public string Value{
			get {
				return myValue;
			}
			set {
				if (value != null){
					myValue = value;
					((DSModelImpl)DesignModelAccess.Model).registerChanged(Owner.DSElement, Owner.DSElement.IsReference);
					return;
				}
				// A null value removes this entry from its owner
				mySource.Remove(this);
				((DSModelImpl)DesignModelAccess.Model).registerChanged(Owner.DSElement, Owner.DSElement.IsReference);
			}
		}

		public IDSMultiProperty Owner{
			get {
				return mySource;
			}
		}
	}
}
