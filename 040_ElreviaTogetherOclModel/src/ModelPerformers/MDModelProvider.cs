/*
 * Registers the Constraint node and SemanticLink link metadata under the given group. OclModule
 * loads this during preload, before the ModelProvider that adds their performers.
 */
using System;

using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.ModelBasics.DesignPerformers;

using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.Ocl.Model.ModelPerformers
{
	public class MDModelProvider : ModelExtensionProvider
	{
		public MDModelProvider(String group)
			: base(group)
		{
			addMetaData(new ConstraintData());
			addMetaData(new SemanticLinkData());
		}
	}
}
