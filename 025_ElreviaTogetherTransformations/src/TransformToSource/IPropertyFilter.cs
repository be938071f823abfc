using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Transformations.TransformToSource
{
	/// <summary>
	/// The filter helps as define conditions for corresponding
	/// <see cref="Elrevia.Together.Transformations.TransformToSource.IProvidersPool"/>
	/// to choose a provider. <p />
    /// Filter objects should be used as nested in <see cref="Elrevia.Together.Transformations.TransformToSource.PropertyProviderExtensionPoint"/>
    /// or <see cref="Elrevia.Together.Transformations.TransformToSource.EntityProviderExtensionPoint"/>.
	/// </summary>
	interface IPropertyFilter
	{
		/// <summary>
		/// Same role as IEntityFilter.test, but it also takes the name of the property being copied
		/// into account.
		/// </summary>
		bool test(Entity entity, string propertyName);
	}
}
