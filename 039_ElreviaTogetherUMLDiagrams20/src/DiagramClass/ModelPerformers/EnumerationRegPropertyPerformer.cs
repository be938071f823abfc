using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers
{
	/// <summary>
	/// Sets the registration class of the Enumeration.
	/// </summary>
	internal class EnumerationRegPropertyPerformer : RegistrationClassPropertyPerformer
	{
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public EnumerationRegPropertyPerformer ()
		{
		}

        /// <summary>
        /// See RegistrationClassPropertyPerformer.
        /// </summary>
        protected override string GetRegistrationClassForElement(Element element)
		{
            string regClass = null;

            // Outside design projects null is returned and no registration class is set.
            if (ProjectUtils.IsDesignProject (element))
            {
                // Here the registration class is the bare name "Enumeration", not an "rc:design:"
                // name; ProjectData and the other metadata lists use the same string.
                regClass = "Enumeration";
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
            if (ProjectUtils.IsDesignProject (parent))
            {
            	regClass = "Enumeration";
            }

            return regClass;
		}
	}

    /// <summary>
    /// Sets the registration class of the enumeration literal.
    /// </summary>
    internal class EnumerationLiteralRegPropertyPerformer : RegistrationClassPropertyPerformer
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public EnumerationLiteralRegPropertyPerformer ()
        {
        }

        /// <summary>
        /// See RegistrationClassPropertyPerformer.
        /// </summary>
        protected override string GetRegistrationClassForElement(Element element)
        {
            string regClass = null;

            // Outside design projects null is returned and no registration class is set.
            if (ProjectUtils.IsDesignProject (element))
            {
                // The bare name "EnumerationLiteral" is used, with no "rc:" prefix.
                regClass = "EnumerationLiteral";
            }

            return regClass;
        }

        /// <summary>
        /// See RegistrationClassPropertyPerformer.
        /// </summary>
        protected override string GetRegistrationClassForMetaclass(string metaClass, Element template, Entity parent)
        {
            string regClass = null;
            // Decided from the parent, since the literal does not exist yet.
            if (ProjectUtils.IsDesignProject (parent))
            {
                regClass = "EnumerationLiteral";
            }

            return regClass;
        }
    }
}
