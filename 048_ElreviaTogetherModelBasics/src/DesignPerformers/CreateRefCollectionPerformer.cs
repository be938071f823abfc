using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
	/// <summary>
	/// The class extends <see cref="DMCreateNodePerformer"/> by functionality dedicated to diagram creation or diagram package creation.
	/// </summary>
	public class CreateRefCollectionPerformer : DMCreateNodePerformer
	{
		/// <summary>
		/// Checks if the provided set of parameters correspondes to a valid request for diagram, or diagram package creation.
		/// </summary>
		/// <param name="parent">The parent of the new element.</param>
		/// <param name="regClass">The regClass parameter is a string identifying what should be created, e.g.: RefMetaClass:JavaClass.</param>
		/// <param name="template">An Entity representing how the newly created element should be graphically represented, may be null.</param>
		/// <returns>Returns <code>true</code> when a valid request for a diagram creation is requested.</returns>
		protected override bool CanCreate(Entity parent, string regClass, Entity template)
		{
			bool retval = false;

			// A template that already wraps a design diagram is always accepted, skipping name and
			// file checks.
			if (template != null)
			{
				IDSDiagram dsDiagram = template.getObjectPropertyValue("DSElement") as IDSDiagram;
				if (dsDiagram != null)
				{
					return true;
				}
			}
			string type = ModelAccess.getInstance().getFirstMetaInfo(regClass).TheMetaclass;
			string name = generateDiagramName(parent, regClass, template);
			//used for create ModelDSElement
			if (template != null)
			{
				// Writes the generated name into the template so the design element later created
				// from it uses the same name.
				setTemplateElementProperty(template, "$name", name);
			}

      if (DSUtils.FilesAndDiagrams.validateFilename(name))
		    {
				string path = DSUtils.PathConversion.relativeSolutionPathToAbsoluteModelPath(DMPerformerUtil.GetProjectPackagePath(parent));
                // The file to be created is the package's absolute path, a backslash, the name and
                // the diagram extension for the metaclass.
                retval = DSUtils.FilesAndDiagrams.checkCanCreateNewFile(path + "\\" + name + DSUtils.FilesAndDiagrams.GetDiagramFileExtension(type));
            }
			return retval;
	    }

		/// <summary>
		/// Creates a UniqueNameDescriptor representing the new diagram or the new diagram package.
		/// </summary>
		/// <param name="parent">The owner of the new element.</param>
		/// <param name="regClass">The regClass parameter is a string identifying what should be created, e.g.: RefMetaClass:JavaClass.</param>
		/// <param name="template">An Entity representing how the newly created element should be graphically represented, may be null.</param>
		/// <returns>The new UniqueNameDescriptor.</returns>
        protected override UniqueNameDescriptor Create(Entity parent, string regClass, Entity template)
        {
            DesignUniqueNameDescriptorAdapter retval = null;
            string metaclass = ModelAccess.getInstance().getFirstMetaInfo(regClass).TheMetaclass;
            // DSDiagram as template
            if (template != null)
            {
                IDSDiagram dsDiagram = template.getObjectPropertyValue("DSElement") as IDSDiagram;
                if (dsDiagram != null)
                {
                    // An existing design diagram from the template is wrapped as is, keeping its
                    // own name.
                    retval = new DesignUniqueNameDescriptorAdapter(dsDiagram, metaclass, dsDiagram.getProperty("$name"), null);
                    AfterCreateDSDiagram(parent, dsDiagram, retval);
                }
            }
            
            if (retval == null)
            {
                string name = generateDiagramName(parent, regClass, template);
                IDSModel dsModel = DesignModelAccess.Model;
                // A parent without a design package produces no diagram, and null is returned.
                IDSPackage dsPackage = dsModel.FindByUid(parent.getUniqueName().getUin()) as IDSPackage;
                if (dsPackage != null)
                {
                    IDSDiagram newDiagram = dsModel.CreateDiagram(dsPackage, null, name, metaclass);
                    if (newDiagram != null)
                    {
                        retval = new DesignUniqueNameDescriptorAdapter(newDiagram, metaclass);
                        AfterCreateDSDiagram(parent, newDiagram, retval);
                    }
                }
            }

            return retval;
        }  
        

		/// <summary>
		/// Makes the new model element binding to the model, setting the properties from the template or the backup mechanism,
		/// </summary>
		/// <param name="newEntity">An UniqueNameDescriptor instance.</param>
		/// <param name="template">An UniqueNameDescriptor instance which implementation provides support for ORIGIN_UN_DESCR_ACCESS_KEY property. This property link the
		///  UniqueNameDescriptor with an IDSDiagramElement instance from which the new element can be created</param>
		protected override void BeforeCommit(Entity newEntity, Entity template)
		{
            base.BeforeCommit(newEntity, template);

		    IDSModel dsModel = DesignModelAccess.Model;
		    IDSDiagram modelDiagram = (IDSDiagram)dsModel.FindByUid(DSUtils.UinHelper.getUid(newEntity.getUniqueName().getUin()));
            IDSDiagram existingDiagram = (template != null) ? (template.getObjectPropertyValue("DSElement") as IDSDiagram) : null;
            
            // A diagram that came from a template is neither saved nor given a config file here.
            if (existingDiagram != null)
            {
                return;
            }
            if (modelDiagram != null)
		    {
				try
		        {
                    // On a failed save the new diagram is deleted and the exception rethrown, so
                    // config tracking below runs only after a successful save.
                    dsModel.SaveStorage(modelDiagram);
				}
				catch (Exception)
		        {
                    modelDiagram.Delete();
                    throw;
                }
			}
			
			// Also runs when no design diagram was found; TrackConfigFileForDiagram then returns
			// early.
			Config.Utility.TrackConfigFileForDiagram((ReferenceCollection)newEntity);
        }

        /// <summary>
        /// Hook for subclasses, called right after a diagram descriptor is created; does nothing by
        /// default.
        /// </summary>
        protected virtual void AfterCreateDSDiagram(Entity parent, IDSDiagram dsDiagram, DesignUniqueNameDescriptorAdapter descriptor)
        {
            
        }

		/// <summary>
		/// The method generates the name of the new diagram.
		/// </summary>
		/// <param name="parent">The owner element of the new diagram.</param>
		/// <param name="regClass">The regClass of the new diagram, identifying its metaclass ('Class Diagram' or 'Package Diagram')</param>
		/// <param name="template">An Entity representing how the newly created element should be graphically represented, may be null.</param>
		/// <returns>The name of the new diagram, e.g.: Class Diagram12</returns>
		protected virtual string generateDiagramName(Entity parent, string regClass, Entity template)
		{
			string name = getTemplateElementProperty(template, "$name");
			if (name == null)
			{
				name = getLocalizedDiagramName(regClass, template);
			}
            //TZ568: check to verify that the new diagram doesn't already exist.
            string metaclass = ModelAccess.getInstance().getFirstMetaInfo(regClass).TheMetaclass;
            // Adjusts the proposed name against diagrams already in the parent so the result does
            // not clash.
            name = DMPerformerUtil.GetDiagramName(parent, metaclass, name);
			return name;
		}

        /// <summary>
        /// Retrieves the localized diagram name for the given metaclass.
        /// Subclasses are excpected to override this method to provide custom suffixes.
        /// The default implementation invokes and returns the result of getLocalizedMetaclassName.
        /// </summary>
        /// <param name="metaclass">The name of the metaclass. </param>
        /// <param name="template">The template.(ignored)</param>
        protected virtual string getLocalizedDiagramName(string metaclass, Entity template)
        {
            return getLocalizedMetaclassName(metaclass);
        }
	}
}
