/*
 * Creates the inspector property that edits what a design element extends. The factory fixes the
 * backing property name to $ExtendsText and the category to general, and gives no editor id, so
 * callers pass only the id and the text keys. CreateProperty binds the property to the entity that
 * ModelSearchHelper.GetEntity finds for the given element. The property's Editor then chooses an
 * interface or a class editor from that entity's meta type.
 */
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.DiagramClass;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Factories
{
	/// <summary>
	///		Define a specific symantic for the extends property
	///	</summary>
	///	<see cref ="PropertyFactory"/>
	internal class ExtendsPropertyFactory : PropertyFactory
	{
		public ExtendsPropertyFactory( string id, string displayName, string description, Elrevia.Together.OpenAPI3.Resources.IResProvider resProvider) : base ( id, "$ExtendsText", null, "$property.category.general", displayName, description, resProvider)
		{
		}

		public override IProperty CreateProperty (Element element)
		{
			return new ExtendsProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
		}

		private sealed class ExtendsProperty : InspectorProperty
		{
			public ExtendsProperty( ExtendsPropertyFactory descriptor, Element element, string propertyName) : base(descriptor, element, propertyName)
			{
			}

			///	<summary>Return a Editor for this property.</summary>
			///	<value>Property</value>
			public override IPropertyEditor Editor
			{
				get
				{
					string metaType = MetaInfoUtils.GetMetaType(ModelElement);
					// This is an exact, case-sensitive match, so any other meta type, including a
					// null result, gets ClassExtendsEditor. A new editor is built each time Editor
					// is read.
					if (metaType == "mt:design:Interface")
					{
						return new InterfaceExtendsEditor(ModelElement);
					}
					return new ClassExtendsEditor(ModelElement);
				}
			}
		}
	}
}
