/*
 * Abstract lookup of change data by key, with two predefined key strings.
 */
namespace Elrevia.Together.DesignModel.DSModel
{
  public abstract class FileChangeInfo
  {
    public const string MODEL_ENTITY = "ment";
    public const string DS_ELEMENT = "delm";

    public abstract object getData(string key);
  }
}
