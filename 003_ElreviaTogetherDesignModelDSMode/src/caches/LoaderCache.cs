using System.Collections;
using Elrevia.Together.DesignModel.DSModel.Impl.unified;

namespace Elrevia.Together.DesignModel.DSModel.Impl.caches
{
  /// <remarks>
  /// The cache uses for fast access to data loaders for diagrams
  /// </remarks>
  ///          
  internal class LoaderCache
  {
    /// <remarks> 
    /// maps diagram puin to data loader, a map item is removed when the diagram file is unloaded,
    /// only loaded diagrams are in the map.
    /// </remarks>
    ///
    private Hashtable myPuin2loader = new Hashtable();

    /// <remarks> 
    /// maps diagram file name to data loader (reverse map to myPuin2loader), 
    /// ALL diagrams (in model) are in the map
    /// </remarks>
    ///
    private Hashtable myFilename2loader = new Hashtable();

    /// <summary>
    /// Overwrites any earlier entry under either key. An older loader for the same puin but a
    /// different file name stays in the file-name map.
    /// </summary>
    public void registerLoader(string puin, UnifiedDiagramDataLoader loader) {
      myPuin2loader[puin] = loader;
      myFilename2loader[loader.FileName] = loader;
    }

    public UnifiedDiagramDataLoader getLoader(string puin) {
      return myPuin2loader[puin] as UnifiedDiagramDataLoader;
    }

    public UnifiedDiagramDataLoader getLoaderByPath(string path) {
      return myFilename2loader[path] as UnifiedDiagramDataLoader;
    }

    /// <summary>
    /// The loader is found through the puin, so a diagram with no loaded entry leaves the file-name
    /// map untouched as well.
    /// </summary>
    public void unregisterLoader(IDSStorage diagram) {
      string puin = DSUtils.UinHelper.getUin(diagram);
      UnifiedDiagramDataLoader loader = myPuin2loader[puin] as UnifiedDiagramDataLoader;
      if (loader != null) {
        myFilename2loader.Remove(loader.FileName);
        myPuin2loader.Remove(puin);
      }
    }
  }
}
