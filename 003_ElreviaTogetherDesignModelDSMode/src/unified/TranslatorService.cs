namespace Elrevia.Together.DesignModel.DSModel.Impl.unified
{
  /// <summary>
  /// Translates a property between its name and value in memory and in the diagram file; the
  /// result is the new name and value.
  /// </summary>
  public interface TranslatorService
  {
    string[] translate(string inName, string inValue);
  }

  /// <summary>
  /// A translator whose result depends on the element the property belongs to.
  /// </summary>
  public interface TranslatorServiceEx
  {
    string[] translate(string inName, string inValue, IDSElement dsElement);
  }
}
