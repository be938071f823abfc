using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.InternalAPI.Util
{
	/// <summary>
	/// This class helps us to say wether the given model element is passed from the model library.
	/// </summary>
	public abstract class LibraryUtils
	{
		private LibraryUtils()
		{
		}  

		/// <summary>
		/// This method checkes for the given element's library relation.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <returns>true if the element is from library, false in other cases.</returns>
		public static bool IsLibraryElement(Element element)
		{
			bool retValue = false;
			Entity entity = null;

			// Any element that is not an Entity is cast to Reference, and that throws for other
			// types.
			if ((element) is Entity)
			{
				entity = element as Entity;
			}
			else
			{
				entity = element != null ? ((Reference) element).getEntity() : null;
			}

			if (entity != null)
			{
				Entity projectOrPackage = null;				
				string metaClass = entity.getUniqueName().getMetaclass();

				// The nearest enclosing Package is checked; a Project itself counts only when it
				// is the element.
				if (metaClass == "Package" || metaClass == "Project")
				{
					projectOrPackage = entity;
				}
				else
				{
					projectOrPackage = ModelSearchHelper.FindParentByMetaclass(entity, "Package");
				}

				if (projectOrPackage != null)
				{
					// A library element is one whose package has a $libraryImport value, whatever
					// that value is.
					retValue = projectOrPackage.getPropertyValue("$libraryImport") != null;
				}
			}
			return retValue;
		}  
	}
}
