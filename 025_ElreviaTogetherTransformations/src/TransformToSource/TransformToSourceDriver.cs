using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.Transformations.TransformToSource.NameMapping;
using GlobalLog = Elrevia.Together.InternalAPI.Diagnostics.GlobalLog;

namespace Elrevia.Together.Transformations.TransformToSource
{
	/// <summary>
	/// Runs "transform to source": the design elements given (and everything under them) are
	/// created in the first source project of the model, in that project's language, through an
	/// SCICreatorImpl over the providers pool. Names go through the design project's name map
	/// (MAP_FILE_NAME in its model folder), which records the names it has not seen.
	/// </summary>
	internal class TransformToSourceDriver
	{
		public const String MAP_FILE_NAME = "NameMap.xml";

		/// <summary>
		/// Returns false when nothing was transformed: no element given, no source or target
		/// project, or the transformation failed (the output pane says which).
		/// </summary>
		public bool Run(IList designEntities)
		{
			Diagnostic diagnostic = Diagnostic.Instance;
			diagnostic.reset();
			if (designEntities == null || designEntities.Count == 0)
				return false;
			Entity designProject = ModelSearchHelper.FindParentByMetaclass((Entity)designEntities[0], "Project", true);
			if (designProject == null)
			{
				diagnostic.printLocalizedMessage(MessageId.Error_CantFindSourceProject);
				return false;
			}
			Entity sourceProject = FindSourceProject(designProject);
			if (sourceProject == null)
			{
				diagnostic.printLocalizedMessage(MessageId.Error_CantFindDestProject);
				return false;
			}
			String language = sourceProject.getPropertyValue("$language");
			diagnostic.printLocalizedMessage(MessageId.Info_TransformationStarted,
				new object[] { designProject.getPropertyValue("$name"), sourceProject.getPropertyValue("$name") });
			bool generated = AliasMapper.startup(designProject, true, MAP_FILE_NAME);
			diagnostic.printLocalizedMessage(generated ? MessageId.Info_DefaultMappingGenerated : MessageId.Info_MappingUsed,
				new object[] { MAP_FILE_NAME });
			try
			{
				SCICreatorImpl creator = new SCICreatorImpl(language, sourceProject, ProvidersPool.Instance, designProject);
				foreach (Entity designEntity in designEntities)
					Transform(designEntity, creator);
				creator.createReferences();
			}
			catch (Exception e)
			{
				GlobalLog.Instance.TraceException(MessageId.Log_Subsystem, this, e);
				diagnostic.printLocalizedMessage(MessageId.Error_TransformationFailed, new object[] { e.Message });
				return false;
			}
			finally
			{
				AliasMapper.shutdown();
			}
			diagnostic.printLocalizedMessage(MessageId.Info_TransformationComplete);
			return true;
		}

		/// <summary>
		/// The entity, then its child entities (members, links, nested elements) and its diagrams.
		/// </summary>
		private static void Transform(Entity designEntity, ISCICreator creator)
		{
			creator.createSCIEntity(designEntity);
			EntityEnumeration children = designEntity.childEntities();
			while (children.hasMoreElements())
				Transform(children.next(), creator);
			ReferenceCollectionEnumeration diagrams = designEntity.childReferenceCollections();
			while (diagrams.hasMoreElements())
				creator.createSCIEntity(diagrams.next());
		}

		/// <summary>
		/// The first project of the model that is not a design project.
		/// </summary>
		private static Entity FindSourceProject(Entity designProject)
		{
			EntityEnumeration projects = ModelAccess.getInstance().childEntities();
			while (projects.hasMoreElements())
			{
				Entity project = projects.next();
				String language = project.getPropertyValue("$language");
				if (project != designProject && language != null && language != "design")
					return project;
			}
			return null;
		}
	}
}
