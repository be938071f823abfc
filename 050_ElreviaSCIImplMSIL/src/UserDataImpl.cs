/*
 * Stores arbitrary user data as Hashtable keys and values behind the SciUserData interface.
 */
using System.Collections;

namespace Elrevia.SCI.Impl.MSIL
{
  class UserDataImpl : Hashtable, SciUserData
  {
    public UserDataImpl()
    {
    // nothing
    }
  }
}
