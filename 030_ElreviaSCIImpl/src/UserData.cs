/*
 * A plain Hashtable exposed as SciUserData, adding no members.
 */
namespace Elrevia.SCI.Impl
{
  using System.Collections;

  using Elrevia.SCI;

  public class UserData : Hashtable, SciUserData
  {
    public UserData() : base()
    {
    }
  }
}
