using System;

using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.InternalAPI.Util
{
	/// <summary>
	/// The class is for metainformation getting.
	/// </summary>
	public class MetaInfoUtils
	{						
	    /// <summary>
		///	<para>
		/// The following method accepts an element and returns the meta type 
		/// of the element's metainformation
		///	</para>
		/// </summary>
		/// <param name="element">The element.</param>
		/// <returns>The meta type of the element's metainformation</returns>
		public static string GetMetaType(Element element)   
		{
			return GetMetaType(ModelSearchHelper.GetEntity(element));
		}

		/// <summary>
		///	<para>
		/// The method accepts an entity and returns the meta type 
		/// of the entity's metainformation.
		///	</para>
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns>The String meta type the entity's metainformation</returns>
		public static string GetMetaType(Entity entity)
		{
			return GetMetaInfo(entity).TheMetaType;
		}

		/// <summary>
		///	Gets the MetaInfo of specified entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns>The MetaInfo of specified entity.</returns>
		public static MetaInfo GetMetaInfo(Entity entity)
		{
			return entity.getMetaInfo();
		}

	    /// <summary>
		///	<para>
		/// The method accepts an element and returns the MetaInfo 
		///	of the element's metainformation
		///	</para>
		/// </summary>
		/// <param name="element">The element.</param>
		/// <returns>The MetaInfo of the element's metainformation</returns>
		public static MetaInfo GetMetaInfo(Element element)
		{
			return element.getMetaInfo();
		}
       
	}	
}
