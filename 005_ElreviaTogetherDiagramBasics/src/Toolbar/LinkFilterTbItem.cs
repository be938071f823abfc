/*
 * Toolbar drop-down, titled from the "LinksFilters" resource, with four checkable options that
 * toggle the display of association, generalisation, implementation and dependency links on the
 * diagram.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Diagram.Basics.Toolbar
{
	public class LinkFilterTbItemFactory : IDiagramToolbarItemFactory
	{
		public IDiagramToolbarItem creteToolbarItem(IDiagramDrawing diagram)
		{
			return new LinkFilterTbItem(diagram.DiagramReference);
		}
	}

	internal class LinkFilterTbItem : BooleanTbItem
	{
		public LinkFilterTbItem(ReferenceCollection refColl) : base(refColl) {}

		protected override void initCombo()
		{
			var res = getConfigAssemblyProvider();
			Combo.Text = res.GetString("LinksFilters");
			// Each option name serves as both the configuration key and the resource key for its
			// label.
			Combo.addItem(createMenuItem("ViewManag.ShowAssociationLinks", res));
			Combo.addItem(createMenuItem("ViewManag.ShowGeneralisationLinks", res));
			Combo.addItem(createMenuItem("ViewManag.ShowImplementationLinks", res));
			Combo.addItem(createMenuItem("ViewManag.ShowDependencyLinks", res));
		}
	}
}
