using System;
using System.IO;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.ModelBasics.DesignPerformers.Config
{
    internal class DiagramPostCreatePerformer : BasicPostCreatePerformer
    {
        protected override void PostCreate(Entity parent, Entity child, Entity template)
        {
            // The stored path is relative to the solution file.
            string file = TogetherConfigManagerAccess.Instance.GetConfigFileForDiagram(child.getUniqueName().getUin()); // a relative path to solution file
            child.setObjectPropertyValue(ConfigTrackerConstants.OP_CONFIG_FILE, file);
        }
    }

    internal class DiagramConfigPostMovePerformer : BasicPostMovePerformer
    {
        protected override void PostMove(Entity movedEntity, string oldUin, Entity oldParent, Reference parentReference)
        {
            Utility.TrackConfigFileForDiagram((ReferenceCollection)movedEntity);
        }
    }

    internal class DiagramPostRenamePerformer : BasicPostPropertyPerformer
    {
        protected override void PostSetValue(Element element, string propName, string newValue, string oldValue)
        {
            Utility.TrackConfigFileForDiagram((ReferenceCollection)element);
        }
    }

    internal class DiagramConfigPostDeletePerformer : BasicPostDeletePerformer
    {
        protected override void PostDelete(Entity entity)
        {
            Utility.TrackConfigFileForDiagram((ReferenceCollection)entity);
        }
    }

    internal abstract class Utility
    {
        protected Utility()
        {
        }

        internal static void TrackConfigFileForDiagram(ReferenceCollection diagram)
        {

            if (diagram.isDeleted())
            {
                string oldConfFile = (string)diagram.getObjectPropertyValue(ConfigTrackerConstants.OP_CONFIG_FILE);
                if (oldConfFile != null)
                {
                    // delete the old config in case the create config is called when diagram is deleted again (eg.: by tracked changes)
                    try
                    {
                        // find the project
                        Entity projectEntity = ModelSearchHelper.FindParentByMetaclass(diagram, "Project", false);
                        // Any failure here, including a missing project, falls into the empty
                        // catch below, so a deleted diagram's config cleanup is best effort.
                        IIdeProject project = ProjectManagerAccess.Instance.SupportedGroup.GetProject(projectEntity.getPropertyValue("$name"));

                        // now delete the file from it
                        try
                        {
                            // Monitoring is switched off around the delete and always restored in
                            // finally, even if DeleteFile throws.
                            IdeService.Instance.FileMonitoringEnable = false; // The deletion operation will already take care for removing the closed files.
                            project.DeleteFile(oldConfFile);
                        }
                        finally
                        {
                            IdeService.Instance.FileMonitoringEnable = true;
                        }

                        // Removes the file from disk too in case the project delete left it
                        // behind.
                        if (File.Exists(oldConfFile))
                        {
                            File.Delete(oldConfFile);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                return;
            }

            IDSStorage diagramdsStorage = DesignModelAccess.Model.FindByUid(DSUtils.UinHelper.getUid(diagram.getUniqueName().getUin())) as IDSStorage;
            if (diagramdsStorage == null)
            {
                return;
            }

            string relPath = TogetherConfigManagerAccess.Instance.GetConfigFileForDiagramFile(diagramdsStorage.GetDataFile());

            string oldConfigFile = (string)diagram.getObjectPropertyValue(ConfigTrackerConstants.OP_CONFIG_FILE);

            // The return value is ignored; only side effects of this call are relied upon.
            TogetherConfigManagerAccess.Instance.GetConfigForDiagram(diagram.getUniqueName().getUin());

            // A missing or no longer existing old file is treated as a new diagram: only the
            // cached path is recorded, no file is renamed.
            if ((oldConfigFile == null) || (File.Exists(oldConfigFile) == false))
            {
                // We are being called for a new diagram - create the config file
                // The create alread happend
                diagram.setObjectPropertyValue(ConfigTrackerConstants.OP_CONFIG_FILE, relPath);
                return;
            }

            // Plain string comparison, so paths that differ only in form still count as a rename.
            if (oldConfigFile == relPath)
            {
                // the diagram was just saved and nothing changed in its path.
                // this is called because changing a diagram path will save the dg file
                // at the same time
                return;
            }

            // this is a rename operation
            try
            {
                IdeService.Instance.FileMonitoringEnable = false;
                // The cached path is updated only after a successful rename, so a failed rename
                // keeps pointing at the old file; exceptions are swallowed.
                if (TogetherConfigManagerAccess.Instance.RenameConfig(oldConfigFile, relPath))
                {
                    diagram.setObjectPropertyValue(ConfigTrackerConstants.OP_CONFIG_FILE, relPath);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IdeService.Instance.FileMonitoringEnable = true;
            }
        }
    }

    internal abstract class ConfigTrackerConstants
    {
        protected ConfigTrackerConstants()
        {
        }

        /// <summary>
        /// Object property key under which each diagram's last known config path is cached between
        /// calls.
        /// </summary>
        internal static readonly string OP_CONFIG_FILE = "cachedConfigFileName"; // The key used to track class diagram rename operations
    }
}
