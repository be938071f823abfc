/*
 * Holds the choices read from the add-property form by getData: target project and class, name,
 * type, visibility, accessor members, and whether to create a getter, setter or backing field.
 */
namespace ClassBrowser.impl.actionsimpl.dialogs {
	using Elrevia.SCI;
	using System;

	internal class AddPropertyData {
		public SciProject project = null;
		public String propertyName = null;
		public String propertyType = null;
		public SciClass hostClass = null;
		public Visibility visibility = null;
		public string getMember = null;
		public string setMember = null;
		public bool createGetter = false;
		public bool createSetter = false;
		public bool createField = false;
		public string propertyFieldName = null;
	}
}
