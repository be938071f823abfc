/*
 * Inspector property for type names that adds a browse-the-model choice to the plain list of
 * values. GetValues removes the browse entry when several elements are selected. SetValue turns a
 * chosen browse entry into a pick made through the ChooseSingleElementEditor that getTypeEditor
 * returns, which subclasses can replace.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Selection;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Factories;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.DiagramClass;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Factories
{
	public class TypeProperty : InspectorProperty
	{
		public TypeProperty( IPropertyDescriptor descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
		{
		}

		
		///	<summary>return the property possible values</summary>
		public override string[] GetValues ()
		{
			string[] values = base.GetValues();
			
			string[] filteredValues;
			int nr = SelectionManagerAccess.Manager.Selection.SelectedElementIds.Count;
			// The values are compared after ConvertFromDisplayValue, not as display strings.
			// Example: with two elements selected and three values, one of which converts to
			// BROWSE_MODEL, two values come back. With one selection or none, or with no values at
			// all, the base list is returned as is.
			if (nr > 1 && values.Length > 0)
			{
				ArrayList onlydisplayvalues = new ArrayList();
				for (int i = 0; i < values.Length; i++)
				{
					if (!(Editor.Converter.ConvertFromDisplayValue(values[i]) == TypeEditor.BROWSE_MODEL))
					{
						onlydisplayvalues.Add(values[i]);
					}
				}
				filteredValues = (string[]) onlydisplayvalues.ToArray(typeof(string));
			}
			else
			{
				filteredValues = values;
			}
			return filteredValues;
		}
		protected override void SetValue ( string val)
		{
			string newVal = Editor.Converter.ConvertFromDisplayValue(val);
			if (newVal == TypeEditor.BROWSE_MODEL)
			{
					ChooseSingleElementEditor editor = getTypeEditor(ModelElement, PropertyName);
					val = editor.EditValue(null);
					// A null result from EditValue leaves the property unchanged. Otherwise the
					// chosen string goes to base.SetValue; on the non-browse path it gets the
					// original display value rather than newVal.
					if (val == null)
					{
						return;
					}
			}
			base.SetValue(val);
		}

		protected virtual ChooseSingleElementEditor getTypeEditor ( Element modelElement, string propertyName)
		{
			return new TypeExternalEditor(modelElement, propertyName);
		}
	
	
   	}
}
