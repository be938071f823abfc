/*
 * Registers a new MSILPlugin with the SciModelImpl singleton each time Init is called.
 */
using System.Runtime.Serialization.Formatters.Binary;

using VFS;
using Elrevia.SCI;

namespace Elrevia.SCI.Impl.MSIL
{
  public class MSIL
  {
    static public void Init()
    {
      SciModelImpl.Instance.AddPlugin( new MSILPlugin() );
    }
  }
}
