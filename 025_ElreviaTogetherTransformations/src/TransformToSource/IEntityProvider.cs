using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections;

namespace Elrevia.Together.Transformations.TransformToSource
{
	/// <summary>
	/// A provider which copies properties from an SCI-model entity
	/// to a design entity. <p />
	/// 
	/// Entity provider should be defined in <see cref="Elrevia.Together.Transformations.TransformToSource.EntityProviderExtensionPoint"/>.
	/// </summary><seealso cref="Elrevia.Together.Transformations.TransformToSource.EntityProviderExtensionPoint"/>
	interface IEntityProvider 
	{
		/// <summary>
		/// Creates an SCI-model object and copies all required
		/// properties from the design entity object to a newly created one.
		/// Compare with <see cref=" Elrevia.Together.Transformations.TransformToSource.IPropertyProvider#copyProperty"/>. <p/>
		/// Remember! This method shouldn't NOT create part-of
		/// relationship (containment). The creator has been passed to this method
		/// should do it.
		/// </summary>
		/// <param name="designEntity">Design entity object.</param>
		/// <param name="creator">Creator helper.</param>
		/// <seealso cref="Elrevia.Together.Transformations.TransformToSource.ISCICreator"/>
		Hashtable createEntity(Entity designEntity, ISCICreator creator);
	}
}
