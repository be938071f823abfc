/*
 * Keeps one shared instance of each of five model caches: the static properties reach them through
 * the lazily created singleton, and each cache is built on first access. totalReset drops all
 * five, so the next access through any accessor starts again with a fresh, empty cache of that
 * kind.
 */
using Elrevia.Together.InternalAPI;
using Elrevia.Together.DesignModel.DSModel.Impl;
using Elrevia.Together.DesignModel.DSModel.Impl.unified;
using Elrevia.Together.OpenAPI3.IDECore.Project;

namespace Elrevia.Together.DesignModel.DSModel.Impl
{
  /// <remarks>
  /// This class is here as helper for DSModelImpl
  /// </remarks>
  ///          
  internal class CacheManager
  {
    /// <summary>
    /// Each cache field starts null and is filled by its private get method on first use.
    /// totalReset sets it back to null.
    /// </summary>
    private Elrevia.Together.DesignModel.DSModel.Impl.caches.DSModelCacheImpl myDSModelCache = null;
    private Elrevia.Together.DesignModel.DSModel.Impl.caches.LoaderCache myLoaderCache = null;
    private Elrevia.Together.DesignModel.DSModel.Impl.caches.ReferenceCache myReferenceCache = null;
    private Elrevia.Together.DesignModel.DSModel.Impl.caches.DoubleCache myDoubleCache = null;
    private Elrevia.Together.DesignModel.DSModel.Impl.caches.Uin2fileCache myUin2fileCache = null;

    /// <summary>
    /// This is the single shared manager. Instance creates it on first access, and nothing in this
    /// class replaces it after that.
    /// </summary>
    static CacheManager ourInstance;

    internal static CacheManager Instance {
      get {
        if (ourInstance == null) {
          ourInstance = new CacheManager();
        }

        return ourInstance;
      }
    }

    /// <summary>
    /// This drops the cache references instead of clearing the caches. The next accessor call
    /// therefore builds a new empty cache, while code still holding a reference to the old cache
    /// keeps seeing its old contents.
    /// </summary>
    internal void totalReset() {
      myDSModelCache = null;
      myLoaderCache = null;
      myReferenceCache = null;
      myDoubleCache = null;
      myUin2fileCache = null;
    }

    #region accessors
    /// <summary>
    /// Every static accessor goes through Instance, so the first call to any of them also creates
    /// the manager.
    /// </summary>
    internal static Elrevia.Together.DesignModel.DSModel.Impl.caches.DSModelCacheImpl DSModelCache {
      get {
        return Instance.getDSModelCache();
      }
    }

    internal static Elrevia.Together.DesignModel.DSModel.Impl.caches.LoaderCache LoaderCache {
      get {
        return Instance.getLoaderCache();
      }
    }

    internal static Elrevia.Together.DesignModel.DSModel.Impl.caches.ReferenceCache ReferenceCache {
      get {
        return Instance.getReferenceCache();
      }
    }

    internal static Elrevia.Together.DesignModel.DSModel.Impl.caches.DoubleCache DoubleCache {
      get {
        return Instance.getDoubleCache();
      }
    }

    internal static Elrevia.Together.DesignModel.DSModel.Impl.caches.Uin2fileCache Uin2fileCache {
      get {
        return Instance.getUin2fileCache();
      }
    }
    #endregion

    /// <summary>
    /// Each get method follows the same pattern. The first call after construction or after
    /// totalReset creates the cache, and later calls return that same object.
    /// </summary>
    private Elrevia.Together.DesignModel.DSModel.Impl.caches.DSModelCacheImpl getDSModelCache() {
      if (myDSModelCache == null) {
        myDSModelCache = new Elrevia.Together.DesignModel.DSModel.Impl.caches.DSModelCacheImpl();
      }

      return myDSModelCache;
    }

    private Elrevia.Together.DesignModel.DSModel.Impl.caches.LoaderCache getLoaderCache() {
      if (myLoaderCache == null) {
        myLoaderCache = new Elrevia.Together.DesignModel.DSModel.Impl.caches.LoaderCache();
      }

      return myLoaderCache;
    }

    private Elrevia.Together.DesignModel.DSModel.Impl.caches.ReferenceCache getReferenceCache() {
      if (myReferenceCache == null) {
        myReferenceCache = new Elrevia.Together.DesignModel.DSModel.Impl.caches.ReferenceCache();
      }

      return myReferenceCache;
    }

    private Elrevia.Together.DesignModel.DSModel.Impl.caches.DoubleCache getDoubleCache() {
      if (myDoubleCache == null) {
        myDoubleCache = new Elrevia.Together.DesignModel.DSModel.Impl.caches.DoubleCache();
      }

      return myDoubleCache;
    }

    private Elrevia.Together.DesignModel.DSModel.Impl.caches.Uin2fileCache getUin2fileCache() {
      if (myUin2fileCache == null) {
        myUin2fileCache = new Elrevia.Together.DesignModel.DSModel.Impl.caches.Uin2fileCache();
      }

      return myUin2fileCache;
    }
  }
}
