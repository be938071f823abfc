/*
 * Chooses the registration class for a connector, once for an existing model element and once for
 * an element about to be created from a template. Both paths start from the plain connector class
 * and switch to the delegation class only when @kind is exactly "delegation".
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.ModelPerformers
{
	using Elrevia.Together.DesignModel.DSModel;
	using Elrevia.Together.ModelBasics.BasicPerformers;
	using Elrevia.Together.ModelBasics.DesignPerformers;
    using Elrevia.Together.OpenAPI3.Model.Elements;

	internal class ConnectorRegPropertyPerformer : RegistrationClassPropertyPerformer
	{
	    protected override string GetRegistrationClassForElement(Element element)
	    {
            string regClass = "rc:connector20";

            //check the kind of the connector and select the 
            //appropriate registration class
            IDSElement ds = DMPerformerUtil.FindDSElement(element);
            // With no design element found, or with a kind of "assembly" or none at all, the plain
            // rc:connector20 class is returned.
            if (ds != null)
            {
                string kind = ds.getProperty("@kind");
                if (kind == "delegation")
                {
                    regClass = "rc:delegationConnector20";
                }
            }
            return regClass;
        }
    
        protected override string GetRegistrationClassForMetaclass(string metaClass, Element template, Entity parent)
        {
            string regClass = "rc:connector20";

            //check whether this to be a model delegation connector
            string kind = base.GetTemplateProperty(template,"@kind");
            if (kind == "delegation") 
            {
                regClass = "rc:delegationConnector20";
            }
            return regClass;
        }
    }
}
