/*
 * Resolves the registration class as "DesignPatternLink" for every element and metaclass.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignPatterns.Model.Performers
{
	/// <summary>
	/// Summary description for OldPatternLinkRegPropertyPerformer.
	/// </summary>
	internal class OldPatternLinkRegPropertyPerformer : RegistrationClassPropertyPerformer
	{
        #region Overrides

        /// <summary>
        /// Ignores the element; links registered under "Pattern Link" are handled as
        /// "DesignPatternLink".
        /// </summary>
        protected override string GetRegistrationClassForElement(Element element)
        {
          return "DesignPatternLink";
        }
        
        protected override string GetRegistrationClassForMetaclass(string metaClass, Element template, Entity parent)
        {   
          return "DesignPatternLink";
        }

        #endregion
	}
}
