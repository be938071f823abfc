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
	interface IEntityFilter 
	{
		/// <summary>
		/// Returns true when the entity meets this filter's condition, so the pool may choose the
		/// provider the filter is nested in.
		/// </summary>
		bool test(Entity entity);
	}
}
