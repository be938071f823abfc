using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.ModelPerformers.Properties;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.ModelPerformers.Properties.Inplace
{
	/// <summary>
	/// Inplace editor for a typedef: shows and accepts the text "alias:typeName", mapping the first
	/// part onto $name and the second onto $shortType.
	/// </summary>
	public class TypedefInplacePropertyPerformer : BasicInplacePropertyPerformer
	{
		public TypedefInplacePropertyPerformer ()
        {}

		protected override String GetValue(Element element, String propName) 
		{
			Entity en = ModelSearchHelper.GetEntity(element);
            
			//получить Alias (или $name, если он не найден)
			String alias = en.getPropertyValue("Alias");

			// An empty Alias counts as missing, so the label falls back to the element's $name.
			if( alias == null || alias.Length == 0 )
			{
				alias = en.getPropertyValue("$name");
			}
			
            //получить $Namespace
			String ns     = en.getPropertyValue("$Namespace");

            //получить type name
			String typeName   = en.getPropertyValue("$shortType");

			//обработать отсутствует ли он
            if ( (typeName == null) || (typeName == String.Empty) )
            {
                // When $shortType is empty, the full $typeName is used, stripped of a leading
                // namespace plus its one-character separator.
                typeName   = en.getPropertyValue("$typeName");
                    

                if (typeName != null)
                {
                    //удалить $namespace, если он в начале
                    if (!String.IsNullOrEmpty(ns) && typeName.Length > ns.Length && typeName.StartsWith(ns))
                        typeName = typeName.Substring(ns.Length+1);
                }
                else
                {
                    typeName = String.Empty;
                }
            }

			// For example, alias "Handle" and type "Window" give "Handle:Window"; with no type at
			// all the result ends in a bare colon.
			return String.Format("{0}:{1}", alias, typeName);
		}

		/// <summary>
		/// Accepts "name" or "name:type"; anything with more than one colon, or with a blank name,
		/// is rejected before the entity is asked.
		/// </summary>
		protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
		{
			Entity en = ModelSearchHelper.GetEntity(element);
			
			if( propValue == null )
			{
				return false;
			}

			if( propValue.Trim() == String.Empty )
			{
				return false;
			}

			//разложить по шаблонам name:shortType значение
			String[] parts = propValue.Trim().Split(':');

			//должно быть два именных токена
            //может быть и один
            if (parts.Length > 2)
            {
                return false;
            }
                

			// Catches input such as ":int", where the name part is empty.
			if( parts[0] == String.Empty )
			{
				return false;
			}
			//проверять, что они возможны для установки
			if( en.canSetPropertyValue("$name", parts[0]) == false )
			{
				return false;
			}
			
            // A lone name leaves the type unchecked, and SetValue then leaves $shortType
            // unchanged.
            if (parts.Length > 1)
            {
                if (en.canSetPropertyValue("$shortType", parts[1]) == false)
                {
                    return false;
                }
            }


			return true;
		}

		/// <summary>
		/// Assumes CanSetValue has already accepted propValue; a null value would fail at Trim
		/// here.
		/// </summary>
		protected override Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue(Element element, string propName, string propValue, Element template)
		{
			Entity en = ModelSearchHelper.GetEntity(element);

			//разложить по шаблонам name:shortType значение
			String[] parts = propValue.Trim().Split(':');

			//сформировать тип указателя и его $name
			String name     = parts[0];
			// Only the exact two-part form carries a type; a single part yields null, so no type
			// is written.
			String typeName = parts.Length == 2 ? parts[1] : null;
			
			//установить $name для элемента указателя
			if (en.hasPropertyValue("$name", name) == false)
			{
				en.setPropertyValue("$name", name);
			}

            //установить $shortType для элемента указателя
            if (typeName != null)
            {
                en.setPropertyValue("$shortType", typeName);
            }
            

			//вернуть "правильное" значение свойства
			return new PropertyAdapter(propName, propValue, element);
		}
	}
}
