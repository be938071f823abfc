/*
 * Validates edits of a class's $ImplementsText, a list of fully qualified names backed by
 * @mod__implements and by links of the registered class, by default rc:design:ImplementationLink.
 * A value passes only when the base check passes and the names parse against the allowed link
 * destinations. Neither the parsed list nor the loaded list may contain repeats, and every named
 * entity must have meta type mt:design:Interface.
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
	/// PropertyPerformer, that implements the value setter for $ImplementsText of Class.
	/// </summary>
	public class ImplementsTextPropertyPerformer : CombinedPropertyPerformer
	{
		public ImplementsTextPropertyPerformer ()
            : this("rc:design:ImplementationLink")
		{}

        public ImplementsTextPropertyPerformer(string regClass)
            : base(regClass, "$ImplementsText", "@mod__implements", true)
        {}

		protected override bool CanSetValue (
			Element element, 
			string propName,
			string propValue, 
			Element template)
		{
			bool result = false;
			Entity entity = ModelSearchHelper.GetEntity( element );

            if (base.CanSetValue(element, propName, propValue, template))
			{
				ICollection entityNames;
				ICollection loaded;
                ProjectUtils.ParseElementsFqnString(
                    propValue,
                    out entityNames,
                    out loaded,
                    entity,
                    new Hashset(
                        (ICollection)MetaInfoUtils.GetMetaInfo(element).getLinkDestinations(this.LinkRegistrationClass)));

				Hashset set = new Hashset(entityNames);
				// Equal sizes mean there are no repeats. For example, three names that collapse to
				// a set of two reject the edit.
				if (set.Count == entityNames.Count)
                {
                    set = new Hashset(loaded);
                    if (set.Count == loaded.Count)
                    {
                        result = true;
                        foreach (Entity curEnt in entityNames)
                        {
                           string elemType = MetaInfoUtils.GetMetaType( curEnt );
                           // Any entity that is not an interface, such as a class, rejects the
                           // whole value. An empty list passes.
                           if (elemType != "mt:design:Interface")
                           {
                               result = false;
                               break;
                           }
                        }
                    }
                }				
			}

			return result;
		}
	}
}
