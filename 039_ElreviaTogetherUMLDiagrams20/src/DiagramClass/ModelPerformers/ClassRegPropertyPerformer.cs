/*
 * Gives design-project classifiers their 2.0 registration class. Outside design projects both
 * methods return null. For an existing element, the store element's "mod__interface" flag decides
 * between interface and class, and the result stays null when there is no store element. For a new
 * element in a design project the result is always the class registration class.
 */
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers
{
    /// <summary>
    /// Sets the registration class of the Class or Interface.
    /// </summary>
    internal class ClassRegPropertyPerformer : RegistrationClassPropertyPerformer
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public ClassRegPropertyPerformer ()
        {
        }

        /// <summary>
        /// See RegistrationClassPropertyPerformer.
        /// </summary>
        protected override string GetRegistrationClassForElement (Element element)
        {
            string regClass = null;
			
			// Non-design projects skip the lookup and return null.
			if (ProjectUtils.IsDesignProject (element))
            {
                Entity entity = ModelSearchHelper.GetEntity (element);
			    // The interface flag is stored on the design-store element, not on the entity.
			    IDSElement dsEntity = DMPerformerUtil.FindDSElement (entity);
			
		        if (dsEntity != null)
                {
				    // Example: "mod__interface" true gives "rc:design:Interface20"; any other
				    // value gives "rc:design:Class20".
				    regClass = DMPerformerUtil.IsTrueValue (dsEntity.getProperty ("mod__interface")) ?
                        "rc:design:Interface20" :
                        "rc:design:Class20";
			    }
			}
            return regClass;
        }

        /// <summary>
        /// See RegistrationClassPropertyPerformer.
        /// </summary>
        protected override string GetRegistrationClassForMetaclass (string metaClass, Element template, Entity parent)
        {
            string regClass = null;
            // A new element in a design project is always treated as a class, because no flag
            // exists for it yet.
            if ( ProjectUtils.IsDesignProject (parent) )
                regClass = "rc:design:Class20";
            return regClass;
        }
    }
}
