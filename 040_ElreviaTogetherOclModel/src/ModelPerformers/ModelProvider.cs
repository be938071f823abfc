/*
 * Registers the performers for constraints and semantic links: a property performer for a
 * constraint's "@language", and link, create and delete performers for "SemanticLink". The create
 * and delete performers keep DependencyCache in step with the model. On commit, the create
 * performer adds an entry keyed by the link destination's ID with the source ID as value. The
 * delete performer removes that key before the link is deleted.
 */
using System;
using System.Collections.Generic;

using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.Ocl.Model.ModelPerformers
{
	public class ModelProvider : ModelExtensionProvider
	{
		public ModelProvider(String group)
			: base(group)
		{
			registerPerformers();
		}

		private void registerPerformers()
		{
			addPerformer("CProperty", "@language", "Constraint", new ConstraintLanguagePropertyPerformer());
			addPerformer("Link", "SemanticLink", new DMLinkPerformer());
			addPerformer("Create", "SemanticLink", new SemanticLinkCreatePerformer());
			addPerformer("Delete", "SemanticLink", new SemanticLinkDeletePerformer());
		}
	}

	internal class SemanticLinkCreatePerformer : DMCreateLinkPerformer
	{
		public SemanticLinkCreatePerformer()
		{
		}

		protected override void BeforeCommit(Entity newEntity, Entity template)
		{
			base.BeforeCommit(newEntity, template);
			DependencyCache.Instance.Put(((Link)newEntity).Destination.getUniqueName().getID(), 
											((Link)newEntity).Source.getUniqueName().getID());
		}
	}


	internal class SemanticLinkDeletePerformer : DMDeletePerformer
	{
		public SemanticLinkDeletePerformer()
		{
		}

		protected override bool Delete(Entity entity)
		{
			// The entry is removed before base.Delete, while the link's destination is still
			// readable, and it is removed even if the deletion then returns false.
			DependencyCache.Instance.Remove(((Link)entity).Destination.getUniqueName().getID());
			return base.Delete(entity);
		}
	}
}
