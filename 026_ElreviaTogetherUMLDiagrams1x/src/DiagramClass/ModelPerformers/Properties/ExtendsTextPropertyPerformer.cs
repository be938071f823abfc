/*
 * Validates edits of a class's $ExtendsText, a list of fully qualified names backed by
 * @mod__extends and by links of the registered class. The default registered class is
 * rc:design:GeneralizationLink. A value is accepted only when the base check passes and the names
 * parse against the link destinations allowed by the element's meta info. Neither the parsed
 * entity list nor the loaded list may hold duplicates. Finally, the helper must report no existing
 * inheritance for any named entity.
 */
using System;
using System.Collections;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties
{
	/// <summary>
	/// PropertyPerformer that implements the value setter for $ExtendsText of Class.
	/// </summary>
	public class ExtendsTextPropertyPerformer : CombinedPropertyPerformer
	{
        private IGeneralizationLinkHelper myHelper;

        /// <summary>
        /// Constructor with registration class name and helper specified.
        /// </summary>
        /// <param name="regClass">Registration link class</param>
        /// <param name="helper">Helper. Cannot be null</param>
        public ExtendsTextPropertyPerformer(string regClass, IGeneralizationLinkHelper helper)
            : base(regClass, "$ExtendsText", "@mod__extends", true)
        {
            myHelper = helper;
        }

        /// <summary>
        /// Standard constructor
        /// </summary>
        public ExtendsTextPropertyPerformer()
            : this("rc:design:GeneralizationLink", new GeneralizationLinkHelper())
		{}


		protected override bool CanSetValue (
			Element element, 
			string propName,
			string propValue, 
			Element template)
		{
			bool result = false;
			Entity entity = ModelSearchHelper.GetEntity( element );

            MetaInfoUtils.GetMetaType(entity);

			if (base.CanSetValue( element, propName, propValue, template ))
			{
				ICollection entityNames;
				ICollection loaded;
				// Parsing resolves the text relative to the edited entity and fills both lists;
				// only meta types allowed as destinations of the registered link class are
				// considered.
				ProjectUtils.ParseElementsFqnString(
					propValue, out entityNames,out loaded, entity, new Hashset(
					(ICollection)MetaInfoUtils.GetMetaInfo(element).getLinkDestinations(this.LinkRegistrationClass)));

				// Duplicates are detected by comparing a set's size with the list's. For example,
				// "A, A" gives two names but a set of one, so the edit is refused.
				Hashset set = new Hashset(entityNames);
				if (set.Count == entityNames.Count)
				{
				    set = new Hashset(loaded);
				    if (set.Count == loaded.Count)
				    {
				        result = true;

                        // check whether it is correct dest as inheritance dest:
                        foreach(Entity curEnt in entityNames) {
                            // The first entity for which the helper reports existing inheritance
                            // with the edited class rejects the whole value. An empty name list
                            // skips the loop and stays accepted.
                            result = !LinkHelper.IsInheritanceExists(curEnt, entity);
                            if (!result) {
                                break;
                            }

                        }
				    }
				}				
			}

			return result;
		}

        /// <summary>
        /// Standard accessor.
        /// </summary>
        protected IGeneralizationLinkHelper LinkHelper
        {
            get
            {
                return myHelper;
            }
        }

    }
}
