/*
 * Lets a property use an editor type that is built per model element rather than looked up by id.
 * The factory passes a null editor id to its base and keeps the editor type. Each
 * CustomEditorProperty reaches that type through its descriptor, which is the factory, and creates
 * the editor on first access.
 */
using System;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;


namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories
{
	public class CustomEditorPropertyFactory : PropertyFactory
	{
		private Type myEditorType;

		/// <summary>
		/// Defaults the category to $property.category.general.
		/// </summary>
		public CustomEditorPropertyFactory (
			string id,
			string propertyName,
			string displayName, 
			string description, 
			IResProvider resProvider,
			Type editorType)
			: this(id, propertyName, "$property.category.general", displayName, 
				description, resProvider, editorType)
		{
		}

		public CustomEditorPropertyFactory (
			string id, 
			string propertyName, 
			string category,
			string displayName, 
			string description, 
			IResProvider resProvider,
			Type editorType)
			: base(id, propertyName, null, category, 
			displayName, description, resProvider)
		{
			myEditorType=editorType;
		}



		private class CustomEditorProperty : InspectorProperty
		{
			private IPropertyEditor myEditor;
			private CustomEditorPropertyFactory myFactoty;

			public CustomEditorProperty (
				IPropertyDescriptor descriptor, 
				Element element, 
				string propertyName) :	
				base(descriptor, element, propertyName)
			{
				// Null if the descriptor is not a CustomEditorPropertyFactory, which
				// CreateProperty never allows because it passes this.
				myFactoty=descriptor as CustomEditorPropertyFactory;
			}

			/// <summary>
			/// The editor type needs a public constructor that takes the model element, as
			/// NamespaceFolderEditor(Element) has. If construction throws, the exception is traced
			/// and null is returned; because myEditor stays null, the next access tries again.
			/// </summary>
			override public IPropertyEditor Editor
			{
				get
				{
					if (myEditor==null)
					{
						try
						{
							myEditor=(IPropertyEditor)Activator.CreateInstance(myFactoty.myEditorType, new object[] {ModelElement});
						}
						catch (Exception ex)
						{
							Elrevia.Together.InternalAPI.Diagnostics.DebugMonitor.TraceException(this, ex);
						}
					}

					return myEditor;
				}
			}
		}


		public override IProperty CreateProperty (Element element)
		{
			return new CustomEditorProperty(this,
				ModelSearchHelper.GetEntity(element),
				PropertyName);
		}
	}
}
