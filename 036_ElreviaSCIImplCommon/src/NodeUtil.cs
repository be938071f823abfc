/*
 * Builds text signatures for syntax nodes, using the Helper to read a node's kind, name,
 * properties, generic parameters and parameters. Parameter lists become comma-separated canonical
 * type texts. Each type is resolved through NodedType in the file that contains the given source
 * object.
 */
using System;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common.Source;
using System.Collections;

namespace Elrevia.SCI.Impl.Common
{
  public class NodeUtil
  {
    /// <summary>
    /// Methods give "Foo(T1)", or "Foo(T1)static" when static. Constructors, delegate types and
    /// interface methods add a generic count, so two generic parameters give "Foo&lt;2&gt;(T1,T2)".
    /// Method signatures carry no generic count.
    /// </summary>
    public static string GetSignature( INode n, SourceObjectBase sobj, Helper h )
    {
      switch ( h.Identification.GetKind( n ) )
      {
        case SciElementKind.Method:
          {
            var name = h.Characteristics.GetName( n );
            var parms = parametersSignature( n, sobj, h );
            // The suffix keeps a static method apart from an instance method that has the same
            // parameters.
            if ( ( h.Characteristics.GetProperties( n ) & SciPropertiesAsFlags.Clr_Static ) != 0 )
            {
                return name + '(' + parms + ")static";
            }
            return name + '(' + parms + ')';
          }
        case SciElementKind.DelegateType:
        case SciElementKind.InterfaceMethod:
        case SciElementKind.Constructor:
          {
            var name = h.Characteristics.GetName( n );
            var count = AlgUtil.Count( h.ChildPerformer.GenericParameters( n ) );
            string generics;
            if( count > 0 )
              generics = "<" +  count +  ">";
            else
              generics = string.Empty;

            var parms = parametersSignature( n, sobj, h );
            return name + generics + '(' + parms + ')';
          }
        case SciElementKind.Property:
          {
            // In vbnet a property is always bracketed, even with no parameters ("P[]"). In delphi
            // it is bracketed only when MoveNext finds at least one parameter. Otherwise only the
            // name is returned.
            if ( ( ( SciObject ) sobj ).Language.Equals( "vbnet" ) ||
              ( ( ( SciObject ) sobj ).Language.Equals( "delphi" ) &&
              h.ChildPerformer.Parameters( n ).GetEnumerator().MoveNext() ) )
            {
              var indexedName = h.Characteristics.GetName( n );
              var parms = parametersSignature( n, sobj, h );
              return indexedName + '[' + parms + ']';
            }

            return h.Characteristics.GetName( n );
          }
        case SciElementKind.Destructor:
        case SciElementKind.Field:
        case SciElementKind.Event:
          {
            return h.Characteristics.GetName( n );
          }
        case SciElementKind.Indexer:
          {
            var name = h.Characteristics.GetName( n );
            var parms = parametersSignature( n, sobj, h );
            return name + '[' + parms + ']';
          }
        // Any other kind yields null, so callers must expect it.
        default:
          return null;
      }
    }
    public static string parametersSignature( INode n, SourceObjectBase sobj, Helper h )
    {
      IEnumerable parameters = h.ChildPerformer.Parameters( n );
      return parametersSignature( parameters, sobj, h );
    }
 
    /// <summary>
    /// Each parameter contributes its type's canonical text, prefixed by "ref@" and/or "out@". For
    /// parameters (ref T1, T2) the result is "ref@T1,T2", and an empty list gives "". A parameter
    /// carrying both flags gets "ref@out@".
    /// </summary>
    internal static string parametersSignature( IEnumerable parameters, SourceObjectBase sobj, Helper h )
    {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      foreach ( INode param in parameters )
      {
        var tnode = h.Characteristics.GetTypeNode( param );
        // The source object's containing file must be a SourceFile for this cast to succeed.
        var __file = ( ( SourceFile ) ( ( SciObject ) sobj ).ContainingFile );
        var ntype = new NodedType( tnode, __file, sobj );
        var typestr = ( ( SciType ) ntype ).GetCanonicalText();
        // A comma goes before every entry except the first.
        if ( sb.Length != 0 )
          sb.Append( ',' );

        SciPropertiesAsFlags paramProps = h.Characteristics.GetProperties( param );
        if ( SourceElement.HaveProperty( paramProps, SciProperty.Clr_Ref ) )
        {
          sb.Append( "ref@" );
        }
        if ( SourceElement.HaveProperty( paramProps, SciProperty.Clr_Out ) )
        {
          sb.Append( "out@" );
        }
        sb.Append( typestr );
      }
      return sb.ToString();
    }
  }
}
