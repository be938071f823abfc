/*
 * Models a type reference found in reflected metadata as a SciType that can name itself and
 * resolve to the element it refers to. The constructor classifies the Type once and unwraps by-ref
 * types. For array and pointer elements and for generic arguments it builds child ClsTypeLib
 * objects owned by this one, so each reference is a small tree. Canonical text is built
 * recursively from that tree. The referenced element is resolved again on each access, first
 * through the site and then across all libraries known to ClsLibrarian.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Resources;
using System.Threading;

using Elrevia.SCI;

namespace Elrevia.SCI.Impl.MSIL
{
  [ Serializable ]
  internal class ClsTypeLib : ClsObjectLib, SciType, SciReference, SciObject
  {
    private const string SYSTEM_VOID_TYPE = "System.Void";


    private SciObject _owner;

    readonly private ClrQn qualifiedName = null;           // Assigned for Class, GenericType types
    readonly private string assemblyName = null;           // full name of the assembly where this type is defined - used for assembly versioning in filtering the classes
    
    private List<SciType> parameters = null;        // Assigned for Array, Pointer, GenericType types

    /// <summary>
    /// Not assigned for generic type parameters; those are recognised by genericParameter instead.
    /// </summary>
    private SciTypeKind kind;

    /// <summary>
    /// Holds the number of dimensions for Array kinds and stays 0 for every other kind.
    /// </summary>
    private int arrayRank = 0;

    private SciElement referencedElement = null;	// Assigned for TypeParameter types

    bool genericParameter;                         // Type parameter needs special treatment in naming.

    public ClsTypeLib( ClsObjectLibSite site, SciObject owner, Type type_ )
      : base( site )
    {
      // Must be assigned first, because Site, which the later branches call, is found through the
      // owner.
      _owner = owner;

      Type type = type_;
      // A ref or out parameter type such as int& is described by its element type, so the
      // reference carries no by-ref marker.
      if( type.IsByRef )  // in case there are ref or out parameters ...
        type = type.GetElementType();

      if( type.IsArray )
      {
        kind = SciTypeKind.Array;

        parameters = new List<SciType>();
        parameters.Add( new ClsTypeLib( site, this, type.GetElementType() ) );

        // GetArrayRank gives 1 for int[] and 2 for int[,]; getCanonicalText uses it to count
        // commas.
        arrayRank = type.GetArrayRank();

        parameters = new List<SciType>( 1 );
        parameters.Add( new ClsTypeLib( site, this, type.GetElementType() ) );
      }
      else if( type.IsPointer )
      {
        kind = SciTypeKind.Pointer;

        parameters = new List<SciType>();
        parameters.Add( new ClsTypeLib( site, this, type.GetElementType() ) );

        parameters = new List<SciType>( 1 );
        parameters.Add( new ClsTypeLib( site, this, type.GetElementType() ) );
      }
      else if( type.IsGenericType )
      {
        kind = SciTypeKind.GenericType;

        // build the parameters first
        parameters = new List<SciType>();
        ClsTypeLib p = null;
        // Each generic argument becomes a child reference owned by this object, so the child's
        // Site resolves through this instance.
        foreach( Type genParam in type.GetGenericArguments() )
        {
          p = new ClsTypeLib( site, this, genParam );
          parameters.Add( p );
        }

        // The name is taken from the open generic definition rather than the constructed type,
        // while the actual arguments are kept in parameters.
        qualifiedName = Site.QuailifiedNameOf( type.GetGenericTypeDefinition() );
        assemblyName = type.Assembly.FullName;
      }
      else if( type.IsGenericParameter )
      {//This is a type parameter.
        /* We need owner to be a method or a class for the search.
         * If it's a method we need the ownerType, if it's a class... the same type.
         */
        if( type.DeclaringMethod != null )
        {
          // Walks up the owner chain, through enclosing type references and parameters, until it
          // reaches the method that declares the type parameter. The chain must lead to a
          // SciMethod.
          SciObject methodOwner = owner;
          while( !( methodOwner is SciMethod ) )
          {
            if( methodOwner is SciType )
              methodOwner = ( (SciReference)methodOwner ).Owner;
            else if( methodOwner is SciParameter )
              methodOwner = ( (SciParameter)methodOwner ).Owner;
          }
          // Picks the template parameter at GenericParameterPosition, the zero-based index that
          // reflection gives, for example 1 for B in M<A,B>.
          referencedElement = (SciElement)Common.AlgUtil.Nth( ( (SciTemplate)methodOwner ).TemplateParameterList.Parameters, type.GenericParameterPosition );
        }
        else
        {
          // A type parameter declared by a class is looked up in that generic class's own template
          // parameter list.
          SciClass ownerType = GetClassByQn( new ClrQn( null, type.DeclaringType ) );
          referencedElement = (SciElement)Common.AlgUtil.Nth( ( (SciTemplate)ownerType ).TemplateParameterList.Parameters, type.GenericParameterPosition );
        }
        genericParameter = true;
        assemblyName = type.Assembly.FullName;
      }
      else
      {
        kind = SciTypeKind.Class;

        qualifiedName = Site.QuailifiedNameOf( type );
        assemblyName = type.Assembly.FullName;
      }
    }

    private SciType AsSciType
    {
      get
      {
        return this;
      }
    }

    /// <summary>
    /// Delegates to the owner's site when the owner is a library object. Otherwise the owner's
    /// project is expected to implement ClsObjectLibSite itself.
    /// </summary>
    protected internal override ClsObjectLibSite Site
    {
      get
      {
        if( _owner is ClsObjectLib )
          return ( (ClsObjectLib)_owner ).Site;
        else
          return (ClsObjectLibSite)_owner.Project;
      }
    }

    private string getCanonicalText()
    {
      switch( kind )
      {
        case SciTypeKind.Class:
          // A type parameter renders as its own short name, such as T, rather than as a qualified
          // name.
          if( genericParameter )
            return referencedElement.Name;
          return qualifiedName.SciQn;

        case SciTypeKind.Array:
          // Inserts rank minus one commas. For an element whose text is int, rank 1 gives int[]
          // and rank 2 gives int[,].
          return parameters[ 0 ].GetCanonicalText() + '[' + new String( ',', arrayRank - 1 ) + ']';

        case SciTypeKind.Pointer:
          return parameters[ 0 ].GetCanonicalText() + '*';

        case SciTypeKind.Void:
          return "void";

        case SciTypeKind.GenericType:
          // The generic definition's SciQn is cut at its last '<' and the argument texts are put
          // in its place. For a SciQn of N.Map<K,V> with arguments rendering as int and string,
          // the result is N.Map<int,string>. The SciQn must contain '<', because Substring throws
          // on the -1 that LastIndexOf would return.
          string qualifiedNameWGenerics = qualifiedName.SciQn;
          int indexLessThanSign = qualifiedNameWGenerics.LastIndexOf( '<' );
          StringBuilder sb = new StringBuilder();
          sb.Append( qualifiedNameWGenerics.Substring( 0, indexLessThanSign ) );
          sb.Append( '<' );
          bool needComma = false;
          foreach( SciType paramType in parameters )
          {
            if( needComma )
              sb.Append( ',' );
            else
              needComma = true;

            sb.Append( paramType.GetCanonicalText() );
          }
          sb.Append( '>' );
          return sb.ToString();

        case SciTypeKind.Const:
        case SciTypeKind.Volatile:
          return "";

        default:
          return "";
      }
    }

//-------------------------------------
// Interface SciType
//-------------------------------------
    string SciType.GetCanonicalText()
    {
      return getCanonicalText();
    }

    bool SciType.CanSetText( string text )
    {
      return false;
    }

    void SciType.SetText( string text )
    {
    }

    bool SciType.isVoid()
    {
      if( kind == SciTypeKind.Void )
        return true;
      else
        return false;
    }

    bool SciType.isArray()
    {
      return kind == SciTypeKind.Array;
    }

    bool SciType.isNull()
    {
      return false;
    }

    /// <summary>
    /// Only arrays and pointers have a base type, which is their element reference; every other
    /// kind answers null.
    /// </summary>
    SciType SciType.BaseType
    {
      get
      {
        if( kind == SciTypeKind.Array || kind == SciTypeKind.Pointer )
          return parameters[ 0 ];
        else
          return null;
      }
    }

    SciTypeKind SciType.Kind
    {
      get
      {
        return kind;
      }
    }

    int SciType.ArrayRank
    {
      get
      {
        return arrayRank;
      }
    }

//-------------------------------------
// Interface SciReference
//-------------------------------------
    SciElement SciReference.ReferencedElement
    {
      get
      {
        // Type parameters resolve to the template parameter found by the constructor, whatever
        // kind holds.
        if( genericParameter )
          return referencedElement;

        switch( kind )
        {
          case SciTypeKind.Array:
          case SciTypeKind.Pointer:
            // Arrays and pointers resolve to whatever their element resolves to, recursively, so
            // int[][] ends at the element's class.
            return parameters[ 0 ].ReferencedElement;

          case SciTypeKind.Class:
            // The class is looked up by the BaseType of the stored name each time the property is
            // read; the result is not kept.
            ClrQn baseQn = qualifiedName.BaseType;
            return GetClassByQn( baseQn );

          case SciTypeKind.GenericType:
            ClrQn baseQnT = qualifiedName.BaseType;
            SciClass ownerTypeT = GetClassByQn( baseQnT );
            // A constructed generic asks its generic class for the instantiation with these
            // argument references, which requires that class to implement Ext.SciTemplateEx.
            return ( (Ext.SciTemplateEx)ownerTypeT ).getInstantiation( null, parameters );

          case SciTypeKind.Void:
          case SciTypeKind.Unknown:
          case SciTypeKind.Const:
          case SciTypeKind.Volatile:
            return null;

          default:
            return null;
        }
      }
      set
      {
      }
    }

    /// <summary>
    /// Searches the site first. On a miss it searches every library through the ClsLibrarian
    /// singleton, passing the owner's project when there is an owner and this reference's own
    /// project otherwise, together with assemblyName. Returns null when neither search finds the
    /// class.
    /// </summary>
    private SciClass GetClassByQn( ClrQn qn )
    {

      SciClass c = (SciClass)Site.FindLibClass( qn );
      if( c == null )
      {
        ClsLibrarian l = ClsLibrarian.Instance;
        SciProject project;
        if( AsSciReference.Owner != null )
          project = AsSciReference.Owner.Project;
        else
          project = AsSciReference.Project;
        c = l.FindClassInAllLibs( qn, project, assemblyName );  // search in all referenced libraries (in the case type was not found in the current one)
      }
      return c;
    }

    bool SciReference.CanSetReferencedElement( SciElement element )
    {
      return false;
    }

    string SciReference.ReferenceText
    {
      get
      {
        return null;
      }

      set
      {
        // Forwards to SciType.SetText, so setting ReferenceText has the same effect as calling
        // SetText.
        AsSciType.SetText( value );
      }
    }

    bool SciReference.CanSetReferenceText( string text )
    {
      return false;
    }

    SciObject SciReference.Owner
    {
      get
      {
        return _owner;
      }
    }

//-------------------------------------
// Interface SciObject
//-------------------------------------
    string SciObject.GetText()
    {
      return getCanonicalText();
    }

    private SciReference AsSciReference
    {
      get
      {
        return this;
      }
    }

    public bool isConst()
    {
      return false;
    }

    public bool isVolatile()
    {
      return false;
    }

  }
}
