/*
 * After an inheritance link is created, the link's design element caches the destination's
 * qualified name in @mod__cachedBaseName. The parent's design element also gets that name added,
 * under @mod__extends for a "Generalization Link" and under @mod__implements otherwise.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Create
{
using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
	public class GeneralizationLinkPostCreatePerformer
		: BasicPostCreatePerformer
	{
		private IGeneralizationLinkHelper myHelper;

		public GeneralizationLinkPostCreatePerformer (IGeneralizationLinkHelper helper)
		{
			myHelper = helper;
		}

		public GeneralizationLinkPostCreatePerformer ()
			: this (new GeneralizationLinkHelper ())
		{
		}

		protected override void PostCreate (Entity parent, Entity child, Entity template)
		{
			IDSElement dsLink = DMPerformerUtil.FindDSElement (child);
			dsLink.setProperty ("@mod__cachedBaseName", (child as Link).Destination.getPropertyValue ("$qualified_name"));

			IDSElement dsClazz = DMPerformerUtil.FindDSElement (parent);
			// The metaclass is read from the created child, so the property follows the link kind
			// that was actually chosen.
			string prop = LinkHelper.GetDSPropertyName (child.getUniqueName ().getMetaclass ());
			dsClazz.addProperty (prop, (child as Link).Destination.getPropertyValue ("$qualified_name"));
		}

		protected IGeneralizationLinkHelper LinkHelper
		{
			get { return myHelper; }
		}
	}
}
