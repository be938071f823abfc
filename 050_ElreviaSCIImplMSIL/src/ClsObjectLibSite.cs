/*
 * Declares the lookup services that library objects reach through their Site. These cover the
 * owning project, enumeration and lookup of namespaces and classes, type classification, and
 * mapping between reflected Types and ClrQn names.
 */
using System;
using System.Collections;

namespace Elrevia.SCI.Impl.MSIL
{
  interface ClsObjectLibSite
  {
    SciProject SciProject
    {
      get;
    }

    IEnumerable GetSubNamespacesNames( string namespaceQualifiedName, WalkKind walkKind );

    SciNamespace FindLibNamespace( string qualifiedName );
	
    TypeKind ClassifyType( Type t );

    IEnumerable GetClassesNames( SciNamespace sciNamespace );
	
    SciElement FindLibClass( ClrQn qn );

    ClrQn QuailifiedNameOf( Type t );

    Type FindType( ClrQn qn );
  }
}
