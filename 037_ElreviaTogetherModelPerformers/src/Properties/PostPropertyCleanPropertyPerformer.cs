using System;

using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;

namespace Elrevia.Together.ModelPerformers.Properties
{
    /// <summary>
    /// Post performer of the PropertyPerformers family. 
    /// Provides methods for clean of the Cache.
    /// </summary>
	public class PostPropertyCleanPropertyPerformer : BasicPostPropertyPerformer
	{
        /// <summary>
        /// Constructor for any language.
        /// </summary>
        public PostPropertyCleanPropertyPerformer(String propertyToClean)
		{
            myPropertyToClean = propertyToClean;
        }
        
        /// <exclude/>
        string myPropertyToClean;
        
        /// <summary>
        /// The element is cast to PropertyCache, so this performer only works with elements that
        /// implement it; the configured property's cache is dropped after every set.
        /// </summary>
        protected override void PostSetValue( Element element, String propName, String newValue, String oldValue )
		{
			//Update cache in a dirty way.
			( (PropertyCache)element ).ClearPropertyCache( myPropertyToClean, true );
		}
    }
}
