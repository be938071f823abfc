/*
 * Exposes a stored color string as a System.Drawing.Color in the inspector. The factory wraps each
 * element in a ColorProperty, which converts through ColorUtils in both directions and also hides
 * itself for inner classifiers.
 */
using System;
using System.Drawing;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.Diagram.Basics.Properties;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Utils;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories
{
	/// <summary>
	/// The ColorPropertyFactory.
	/// </summary>
	internal class ColorPropertyFactory : DesignPropertyFactory
	{
		public ColorPropertyFactory (
			string id, 
			string propertyName, 
			string editorId, 
			string categoryId,
			string displayName,
			string description,
			IResProvider resProvider) :
			base(id, propertyName, editorId, categoryId, displayName, description, resProvider)
		{
		}

		override public IProperty CreateProperty (Element element)
		{
			return new ColorProperty (this, element, PropertyName);
		}

		protected class ColorProperty : DesignProperty
		{
			public ColorProperty (
				IPropertyDescriptor descriptor,
				Element element,
				string propertyName) :	
				base(descriptor, element, propertyName)
			{
			}

			override protected bool IsHidden ()
			{
				// Adds inner classifiers to whatever the base property already hides.
				return base.IsHidden () || OIPropertyUtils.IsInnerClassifier ((Element)base.ModelElement);
			}

			/// <summary>
			/// Reports Color so that it matches the type of the object ObjectValue returns.
			/// </summary>
			public override System.Type PropertyType
			{
				get
				{
					return typeof (System.Drawing.Color);
				}
			}

			public override object ObjectValue
			{
				get 
				{
					// Reads the raw string through base.Value and parses it with ColorUtils.
					return ColorUtils.getColorFromString (base.Value);
				}
				set
				{
					Color val;
					// Any value that is not a Color, null included, is stored as black rather than
					// rejected.
					val = value is Color ? (Color)value : Color.Black;
					base.Value = ColorUtils.getColorString (val);
				}
			}
		}
	}
}
