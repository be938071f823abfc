using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.BasicPerformers;


namespace Elrevia.Together.ModelBasics.DesignPerformers
{
	/// <summary>
	/// The class implements the creation of a UniqueNameDescriptor for new model elements.
	/// UniqueNameDescriptors help the browser model to find the elements.
	/// The class is characterized by the creation of a empty (unbound) diagram element a diagram or a diagram package.
	/// </summary>
	public class DMCreateNodePerformer : BasicCreateNodePerformer
	{
		/// <summary>
		/// Creates a new UniqueNameDescriptor instance.
		/// </summary>
		/// <param name="parent">The parent entity. The created descriptor must point to an element which is to be child of this one.</param>
		/// <param name="regClass">The regClass parameter is a string identifying what should be created, e.g.: RefMetaClass:JavaClass</param>
		/// <param name="template">An Entity representing how the newly created element should be graphically represented, may be null.</param>
		/// <returns>The new UniqueNameDescriptor instance.</returns>
        protected override UniqueNameDescriptor Create(Entity parent, string regClass, Entity template)
        {
            IDSElement dsParent = DMPerformerUtil.FindDSElement(parent);
            Entity anchor;
            bool canAnchor;
            DMPerformerUtil.RetrieveAnchor(template, out anchor, out canAnchor);
            // The anchor lookup runs before the parent null check, so it must tolerate a missing
            // anchor.
            IDSElement dsAnchor = (IDSElement)DMPerformerUtil.FindDSElement(anchor);

            if (dsParent == null)
            {
                return null;
            }

            UniqueNameDescriptor newNameDescriptor = null;
            string modelName = null;

            IDSDiagramElement newDsElement = null;
            // The first meta info registered for regClass decides the metaclass of the new
            // element.
            string regElem = ModelAccess.getInstance().getFirstMetaInfo(regClass).TheMetaclass;
            object de = template != null ? template.getObjectPropertyValue("DSElement") : null;
            // A template carrying a design element is reused with its own name; otherwise a fresh
            // node with a generated name is created in the parent's package.
            if (de is IDSDiagramElement)
            {
                newDsElement = (IDSDiagramElement)de;
                modelName = newDsElement.getProperty("$name");
            }
            else
            {
                modelName = generateNewElementName(dsParent, getLocalizedMetaclassName(regClass), template);
                IDSPackage package = DSUtils.getPackage(dsParent);
                if (package == null)
                {
                    return null;
                }
                newDsElement = package.CreateNode(regElem, dsParent, dsAnchor, canAnchor);
            }

            if (newDsElement != null)
            {
                newDsElement.setProperty("$name", modelName);
                newDsElement.setProperty("$metaclass", regElem);
                newNameDescriptor = new DesignUniqueNameDescriptorAdapter(newDsElement,regElem);
                if (template != null)
                {
                    // Stores the descriptor on the template so later steps can find it.
                    template.setObjectPropertyValue("$UNDescriptor", newNameDescriptor);
                }
            }

            return newNameDescriptor;
        }

		protected override bool isReadonly(Entity parent)
		{
		    // Every parent is treated as writable for node creation.
		    return false;
		}
        protected virtual string generateNewElementName(IDSElement dsElement, string metaclass, Entity template)
        {    
            return DSUtils.GenerateNewDSElementName(dsElement, metaclass);
        }
		/// <summary>
		/// Makes the requested binding request. This means that the newly created
		/// element is requested to bind to the ModelElement.
		/// This operation is only possible when the design storage representing the
		/// element residents already in the memory.
		/// </summary>
		/// <param name="entity">The newly created element which should be not bound.</param>
		protected override void bindModelElement(Entity entity)
		{
			DMPerformerUtil.BindWithModel(entity);
		}
    }
}
