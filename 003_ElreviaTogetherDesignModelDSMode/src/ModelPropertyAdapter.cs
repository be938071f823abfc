/*
 * Presents one design-model property value through the element property interface, reading its
 * name and value from it and writing changes back through it.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignModel.DSModel.Impl
{
	/// <summary>
	/// Exposes a design model property as a model element property.
	/// </summary>
	internal class ModelPropertyAdapter : Property
	{
		private IDSProperty mySource;
		private Element myElement;

		public ModelPropertyAdapter(IDSProperty source, Element element){
			mySource = source;
			myElement = element;
		}

		public string getName(){
			return mySource.Name;
		}

		public string getValue(){
			return mySource.Value;
		}

		public bool isWritable(){
			return true;
		}

		public bool canSetValue(string newValue){
			// A new value is allowed only if the owning multi-property does not already hold it.
			return !mySource.Owner.HasValue(newValue);
		}

		public void setValue(string newValue){
			if (getElement() != null){
				// Skipped when no element is attached; with a DSProperty source, a null newValue
				// removes the value from its owner.
				mySource.Value = newValue;
			}
		}

		public PropertyMap getSubproperties(){
			return null;
		}

		public Element getElement(){
			return myElement;
		}
	}
}
