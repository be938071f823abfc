/*
 * Reference details: parameters, referenced name, left side of a member access, namespace alias
 * qualifier and an update flag.
 */
using Elrevia.SCI.Impl.Common.Instantiations;
using System.Collections;

namespace Elrevia.SCI.Ext
{
  public interface SourceReferenceEx
  {
    IEnumerable    Parameters { get; }
    SciReference   ReferenceName { get; }
    SciReference   LeftSideOfMemeberAccess { get; }
    string         ReferenceNamespaceAliaseQualifier { get; }
    bool           UpdateNeeded { get; }
  }
}
