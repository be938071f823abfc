using System;

namespace Elrevia.Together.Transformations.TransformToSource
{
	/// <summary>
	/// Accessor for all registarted providers. <p />
    /// IProvidersPool is used inside Java side of Transform2SCI plugin
    /// (it helps to get a provider for converting source programs). 
	/// </summary>
	/// <seealso cref="Elrevia.Together.Transformations.TransformToSource.PropertyProviderExtensionPoint"/>
	/// <seealso cref="Elrevia.Together.Transformations.TransformToSource.EntityProviderExtensionPoint"/>
	interface IProvidersPool
	{
		/// <summary>
		/// Returns the entity provider that the pool picks for this target language and design
		/// entity.
		/// </summary>
		Elrevia.Together.Transformations.TransformToSource.IEntityProvider getEntityProvider(String language, Elrevia.Together.OpenAPI3.Model.Elements.Entity designEntity);

		/// <summary>
		/// Returns the provider that copies one named property of the design entity for this
		/// language.
		/// </summary>
		Elrevia.Together.Transformations.TransformToSource.IPropertyProvider getPropertyProvider(String language, Elrevia.Together.OpenAPI3.Model.Elements.Entity designEntity, String propertyName);
	}
}
