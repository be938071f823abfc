namespace Elrevia.SCI.Impl.MSIL
{
  /// <summary>
  /// Base of the library projects, the sites their elements hang on (see ClsObjectLibSite).
  /// </summary>
  internal abstract class ClsElementSite
  {
  }
}
