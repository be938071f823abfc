/*
 * Records the IDs of the reference collections cached when Initialize runs, so that collections
 * cached afterwards can be unloaded later. Recover unloads every cached collection missing from
 * that snapshot and then empties it, while Release unloads just one element if it is such a new
 * reference collection. Both run their work through the command processor. Initialize must come
 * first: with an empty snapshot, every cached collection counts as new.
 */
using System;

using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Model3.Elements {
  internal class ModelImage {

    internal void Initialize() {
      snapRefCollections();
    }

    internal void Recover() {
      CommandProcessorAccess.CommandProcessor.ExecuteCommand(new Command(recoverModel));
    }

    private void recoverModel(object[] data) {
      unloadRefCollections();
    }

    internal void Release(Element element) {
      CommandProcessorAccess.CommandProcessor.ExecuteCommand(new Command(releaseElement, new object[] { element }));
    }

    private void releaseElement(Object[] data) {
      Element element = data[0] as Element;
      if (element is ReferenceCollection) {
        unloadRefCollection(element as ReferenceCollection);
      }
    }

    private void snapRefCollections() {
      foreach (ReferenceCollection refcoll in ModelAccess.getInstance().GetCachedReferenceCollections()) {
        myExistedRefCollectionIds.Add(refcoll.getUniqueName().getID());
      }
    }

    private void unloadRefCollections() {
      foreach (ReferenceCollection refcoll in ModelAccess.getInstance().GetCachedReferenceCollections()) {
        unloadRefCollection(refcoll);
      }
      // Once cleared, a later Release on this image would unload any reference collection passed
      // to it.
      myExistedRefCollectionIds.Clear();
    }

    private void unloadRefCollection(ReferenceCollection refcoll) {
      // Collections already cached at Initialize stay loaded; only those cached since then are
      // unloaded.
      if (!myExistedRefCollectionIds.Contains(refcoll.getUniqueName().getID())) {
        refcoll.Unload();
      }
    }

    private Hashset myExistedRefCollectionIds = new Hashset();

  }
}
