/*
 * Reads diagram properties and decides whether they may be edited. GetValue answers the name,
 * package, file and language itself, taking the package name and language from the parent entity,
 * and passes any other property to the base performer. CanSetValue refuses edits when the diagram
 * has no design element or that element is read-only.
 */
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
	/// <summary>
	/// The performer is used to get and set Diagram properties
	/// </summary>
	public class DMDiagramPropertyPerformer : PropertiesPerformer
	{
		protected override string GetValue(Element element, string propName)
		{
			// Stays empty for package or language when the diagram has no parent.
			string propValue = "";
			Entity container = null;
			switch(propName)
			{
				case "$name":
					propValue = element.getUniqueName().getName();
					break;
				case "$Package":
					container = element.getParent();
					if(container != null)
					{
						propValue = container.getUniqueName().getName();
					}
					break;
				case "$file":
					// The path comes from the loaded design diagram when there is one; otherwise
					// the data file is looked up by diagram ID.
					IDSDiagram dsDiagram = DMPerformerUtil.FindDSElement(element) as IDSDiagram;
					if(dsDiagram != null)
					{
						propValue = dsDiagram.FullPath;
					}
					else
					{
						propValue = DSUtils.FilesAndDiagrams.GetDiagramDataFile(element.getUniqueName().getID());
					}
					break;
				case "$language":
					container = element.getParent();
					if(container != null)
					{
						propValue = container.getPropertyValue("$language");
					}
					break;
				default:
					propValue = base.GetValue(element, propName);
					break;
			}
			return propValue;
		}

		protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
		{
            IDSElement dsElem = DMPerformerUtil.FindDSElement(element);
            if(dsElem == null)
			{
				return false;
            }
            
            if(DSUtils.IsElementReadOnly(dsElem))
            {
				return false;
			}
			return base.CanSetValue(element,propName,propValue,template);
		}
	}
}
