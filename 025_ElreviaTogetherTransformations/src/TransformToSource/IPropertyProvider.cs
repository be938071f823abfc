using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Transformations.TransformToSource
{
	/// <summary>
	/// A provider which copies a property from a design entity
	/// to an SCI-model entity. <p />
	/// 
	/// Property provider should be defined in <see cref="Elrevia.Together.Transformations.TransformToSource.PropertyProviderExtensionPoint"/>.
	/// </summary>
	interface IPropertyProvider 
	{
		/// <summary>
		/// Copies property from design entity to SCI-model entity.
		/// Compare with <see cref=" Elrevia.Together.Transformations.TransformToSource.IEntityProvider#createEntity"/>.
		/// </summary>
		/// <param name="designEntity">Source design entity.</param>
		/// <param name="sciEntity">Destination SCI-model entity.</param>
		/// <param name="propertyName">Name of property in an SCI-model.</param>
		/// <param name="creator">Creator helper.</param>
		void copyProperty(Entity designEntity, Entity sciEntity, string propertyName, ISCICreator creator);
	}
}
