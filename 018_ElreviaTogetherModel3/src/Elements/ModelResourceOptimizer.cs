/*
 * Keeps one ModelImage per process ID, so that reference collections cached during a process can
 * be unloaded when it ends. Start snapshots the cache under that ID, and Release and Finish pass
 * on to that ID's image. Finish also drops the entry. Reusing a live ID in Start makes
 * Hashtable.Add throw.
 */
using System.Collections;
using System.Collections.Generic;

using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.Model3.Elements {
  internal class ModelResourceOptimizer : Elrevia.Together.OpenAPI3.Model.Elements.IModelResourceOptimizer {

    public void Start(string processId) {
      ModelImage image = new ModelImage();
      image.Initialize();
      myProcessIdToModelImage.Add(processId, image);
    }

    public void Finish(string processId) {
      // The Hashtable indexer returns null for an unknown ID, so Finish and Release on an
      // unstarted or finished ID do nothing.
      ModelImage image = myProcessIdToModelImage[processId] as ModelImage;
      if (image != null) {
        image.Recover();
        myProcessIdToModelImage.Remove(processId);
      }
    }

    public void Release(string processId, Elrevia.Together.OpenAPI3.Model.Elements.Element element) {
      ModelImage image = myProcessIdToModelImage[processId] as ModelImage;
      if (image != null) {
        image.Release(element);
      }
    }

    private Hashtable myProcessIdToModelImage = new Hashtable();

  }
}
