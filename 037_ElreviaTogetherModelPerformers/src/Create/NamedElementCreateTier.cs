#region Using Directives

using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
#endregion
namespace Elrevia.Together.ModelPerformers.Create
{
	/// <summary>
	/// Creates sci element and sets its name, if the latter is specified by the "$name" property of the template
	/// </summary>
	public abstract class NamedElementCreateTier: SciCreateNodePerformer
	{
		/// <summary>
		/// The name is set only if it is non-empty and the element accepts it; otherwise the
		/// default name from creation is kept.
		/// </summary>
		protected override  void afterCreateSciElement(SciElement sciElement, Entity template)
		{
			string newName = base.getTemplateElementProperty(template, "$name", true);
			if (newName != null && newName.Length > 0 && sciElement.CanSetName(newName))
			{
				sciElement.Name = newName;
			}
		}
	}
}
