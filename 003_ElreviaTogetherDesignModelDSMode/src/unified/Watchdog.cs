/*
 * Keeps a static set of locked diagram storages shared by all callers; the diagram loader's Load
 * returns without loading any storage that lockDiagram added and unlockDiagram has not yet
 * removed.
 */
using System;
using Elrevia.Together.InternalAPI.Util;
namespace Elrevia.Together.DesignModel.DSModel.Impl.unified {

   internal class Watchdog {
      private static Hashset locks = new Hashset();

      internal static void lockDiagram(IDSStorage diagram) {
         locks.Add(diagram);
      }

      internal static bool isLocked(IDSStorage diagram) {
         return locks.Contains(diagram);
      }

      internal static void unlockDiagram(IDSStorage diagram) {
         locks.Remove(diagram);
      }

   }

}
