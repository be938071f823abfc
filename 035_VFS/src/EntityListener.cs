/*
 * Callback contract registered through PlatformProject.AddEntityListener; each entity event comes
 * in a plain form and an Externaly form, plus reference and property notices.
 */
namespace VFS
{
    public interface EntityListener
    {
        void EntityAdded(PlatformEntity entity);
        void EntityRemoved(PlatformEntity entity);
        void EntityChanged(PlatformEntity entity);
        /// <summary>
        /// Receives the entity together with the name it had before.
        /// </summary>
        void EntityRenamed(PlatformEntity entity, string oldName);
    
        void ReferenceAdded(PlatformReference reference);
        void ReferenceRemoved(PlatformReference reference);

        void EntityAddedExternaly(PlatformEntity entity);
        void EntityRemovedExternaly(PlatformEntity entity);
        void EntityChangedExternaly(PlatformEntity entity);
        void EntityRenamedExternaly(PlatformEntity entity, string oldName);

        void PropertyChanged(PlatformProjectProperty p);
    }
}
