using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers
{
	/// <summary>
	/// Sets the registration class of the DataType.
	/// </summary>
	internal class DataTypeRegPropertyPerformer : RegistrationClassPropertyPerformer
	{
		/// <summary>
		/// Creates an instance of this class.
		/// </summary>
		public DataTypeRegPropertyPerformer ()
		{
		}

        /// <summary>
        /// See RegistrationClassPropertyPerformer.
        /// </summary>
        protected override string GetRegistrationClassForElement(Element element)
		{
            string regClass = null;

            // Outside design projects null is returned and no registration class is set.
            if (ProjectUtils.IsDesignProject (element) )
            {
                // The bare name "DataType" matches the child entries in the project, package and
                // classifier metadata.
                regClass = "DataType";
            }

            return regClass;
		}

        /// <summary>
        /// See RegistrationClassPropertyPerformer.
        /// </summary>
        protected override string GetRegistrationClassForMetaclass(string metaClass, Element template, Entity parent)
		{
            string regClass = null;
            // Decided from the parent, since the element does not exist yet.
            if (ProjectUtils.IsDesignProject (parent) )
            {
            	regClass = "DataType";
            }

            return regClass;
		}
	}
}
