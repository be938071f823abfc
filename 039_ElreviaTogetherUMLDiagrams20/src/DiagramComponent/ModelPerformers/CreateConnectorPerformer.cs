namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.ModelPerformers
{
	using Elrevia.Together.DesignModel.DSModel;
	using Elrevia.Together.ModelBasics.DesignPerformers;
	using Elrevia.Together.OpenAPI3.Model.Elements;

	/// <summary>
	/// Create performer that stamps a fixed connector kind onto each new link.
	/// </summary>
	public class CreateConnectorPerformer: DMCreateLinkPerformer
	{
		private string myKind;

		public CreateConnectorPerformer(string kind):base(){
			myKind = kind;
		}

	    /// <summary>
	    /// Called before commiting the new entity in model. Binds and sets properties from template if any.
	    /// </summary>
	    /// <param name="newEntity">The new entity, if any.</param>
	    /// <param name="template">The model template (in general only model stereotypes and model properties), if any.</param>
	    protected override void BeforeCommit(Entity newEntity, Entity template)
        {
            // Binding comes first so that FindDSElement can locate the design element for the new
            // entity.
            this.bindModelElement (newEntity);

            // A null kind leaves "@kind" unset; template properties are applied last and can
            // therefore overwrite the kind set here.
            if (myKind != null)
            {
                IDSElement ds = DMPerformerUtil.FindDSElement(newEntity);
                if (ds != null)
                {                  
                    ds.setProperty("@kind", myKind);                    
                }
            }
            this.setPropertiesFromTemplate(newEntity,template);
        }
	}
}
