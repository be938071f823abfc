using Elrevia.Together.InternalAPI.IDEInterop;
using System.Resources;

namespace Elrevia.Studio.Together
{
  /// <summary>
  /// Together's resource manager
  /// </summary>
  public class TogetherResources
  {
    /// <summary>
    ///  Together resource manager static instance
    /// </summary>
    private static ResourceManager m_ResManager;

    /// <summary>
    /// static constructor
    /// </summary>
    static TogetherResources()
    {
      // Ensure we use the Locale currently supported in the environment
      IdeService.Instance.InitLocale();
     
      // Built after InitLocale, so lookups use the locale the environment set.
      m_ResManager = new ResourceManager("TogetherResources", typeof(TogetherResources).Assembly);
    }

    /// <summary>
    /// Return a string from its resources.
    /// </summary>
    /// <param name="Key">The key for the resource</param>
    /// <returns>A resource string</returns>
    public static string GetString(string Key)
    {
      try
      {
        // Returns null when the key is missing; the catch handles only exceptions.
        return m_ResManager.GetString(Key);
      }
      catch
      {
        // A failed lookup shows the key in the text instead of throwing.
        return "ResMgr Error: " + Key;
      }
    }
  }
}
