/*
 * Models a parameterless constructor of a class and builds every answer from the owning class.
 * Name, language, project, file and scope come from that class, and editing queries report that
 * nothing can be changed. Nested types give it an empty parameter list, a return type that refers
 * back to the class, and a property set holding only Clr_Constructor. Equality and hashing use the
 * qualified signature string, so separate instances made for the same class compare equal.
 * TemplateImplicitConstructor links a constructor of a template instantiation to the constructor
 * of the template it instantiates.
 */
using System;

namespace Elrevia.SCI.Impl.Common
{
public class ImplicitConstructor : SciMethod
  {
    /// <summary>
    /// The class this constructor belongs to. It is set once by the constructor and read by almost
    /// every member below, so it must not be null.
    /// </summary>
    protected SciClass owner;

    public ImplicitConstructor( SciClass owner_ ) { owner = owner_; }

    string SciObject.Language { get { return owner.Language; } }
    SciProject SciObject.Project { get{ return owner.Project; } }
    SciFile SciObject.ContainingFile { get{ return owner.ContainingFile; } }
    /// <summary>
    /// The scope that contains the constructor is the owning class itself.
    /// </summary>
    SciScope SciObject.ContainingScope { get{ return owner; } }

    SciTextPositions SciObject.Positions
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    string SciObject.GetText() { throw new Exception("The method or operation is not implemented."); }
    bool SciObject.ReadOnly { get { throw new Exception("The method or operation is not implemented."); } }    
    SciUserData SciObject.UserData { get { throw new Exception("The method or operation is not implemented."); } }
    SciObject SciObject.Copy() { throw new Exception("The method or operation is not implemented."); }
    SciObject SciObject.Cut() { throw new Exception("The method or operation is not implemented."); }
    bool SciObject.CanCut() { throw new Exception("The method or operation is not implemented."); }
    void SciObject.Delete() { throw new Exception("The method or operation is not implemented."); }
    bool SciObject.CanDelete() { throw new Exception("The method or operation is not implemented."); }
    SciObject SciObject.Replace( SciObject newObj ) { throw new Exception("The method or operation is not implemented."); }
    bool SciObject.CanReplace( SciObject newObj ) { throw new Exception("The method or operation is not implemented."); }

    bool SciElement.IsPersistent { get { return true; } }
    SciMemberDefinition SciMember.Definition { get { return null; } }
    /// <summary>
    /// The signature is the class name followed by empty parentheses, so class Foo gives "Foo()".
    /// GetQN builds on this value.
    /// </summary>
    string SciMember.Signature { get { return owner.Name + "()"; } }
    SciClass SciMember.ContainingClass { get { return owner; } }    
    SciElementKind SciElement.Kind 
    { 
      get { return SciElementKind.Method; } 
    }
    /// <summary>
    /// Moving is never possible: MoveTo returns null and CanMoveTo returns false.
    /// </summary>
    SciElement SciElement.MoveTo( SciContainer targetContainer, SciObject anchor, bool before ) { return null; }
    SciTagList SciElement.TagList { get { return new Source.SourceTagListStub(); } }

	  SciProperties SciElement.SciProperties
	  {
		  get
		  {
        // A new Property object is made on each read, and it reports only Clr_Constructor.
        return new Property();
      }
	  }

	  long SciElement.TimeStamp { get { return 0; } }
	  string SciElement.Name 
    { 
      get { return owner.Name; } 
      // The setter ignores the value, and CanSetName always refuses, so the name always follows
      // the owner.
      set { }
    }
	  bool SciElement.Deleted { get { return false; } }
    string SciElement.DeclarationText { get { return null; } }    
    bool SciElement.CanMoveTo( SciContainer targetContainer, SciObject anchor, bool before ) { return false; }
    /// <summary>
    /// Built from the owner's qualified name plus the signature, so "N.Foo" with name Foo gives
    /// "N.Foo.Foo()". This is the same string GetQN builds.
    /// </summary>
    string SciElement.QualifiedName { get { return owner.QualifiedName + '.' + owner.Name + "()"; } }
    bool SciElement.CanSetName( string name ) { return false; }
    /// <summary>
    /// The three visitors do nothing, so a visitor walking this element finds no references in it.
    /// </summary>
    void SciElement.VisitReferences( SciReferenceVisitor visitor, bool inDelarationsOnly ) {}
    void SciElement.VisitReferences( SciReferenceVisitor visitor, SciElement referencedElement ) {}
    void SciElement.VisitReferences( SciReferenceVisitor visitor ) {}

    bool SciFunction.StateCorrect { get { return true; } }
    SciType SciFunction.ReturnType 
    { 
      // Each read makes a new type object pointing back at this constructor. The setter is ignored
      // and CanSetReturnType refuses.
      get { return new ConstructorTypeImpl(this); } 
      set{}
    }
    SciParameterList SciFunction.ParameterList { get { return new ParameterListImpl(); } }
    bool SciFunction.CanSetReturnType( SciType value ) { return false; }
    SciThrowList SciFunction.ThrowList { get { return null; } }
   
    SciCodeBlock SciRoutine.Body 
    { 
      get { return null; }
      set {}
    }
    bool SciRoutine.CanSetBody( SciCodeBlock block ) { return false; }

    /// <summary>
    /// Private views that return this as one of its interfaces. Members are implemented explicitly,
    /// so code inside the class can reach them only through an interface-typed reference.
    /// </summary>
    private SciElement AsSciElement { get { return this; } }
    private SciMember AsSciMember { get { return this; } }
    private SciFunction AsSciFunction { get { return this; } }
    private SciObject AsSciObject { get { return this; } }

    /// <summary>
    /// Instances are compared by qualified signature rather than by identity. A new instance from
    /// InstantiatedObject therefore equals an earlier one for the same class, including in
    /// dictionary or hashtable lookups. The as-cast also accepts TemplateImplicitConstructor.
    /// </summary>
    public override bool Equals( object obj )
    {
      ImplicitConstructor other = obj as ImplicitConstructor;
      if ( other == null )
        return false;
      return other.GetQN().Equals( GetQN() );
    }

    /// <summary>
    /// Hashes the same string that Equals compares, so equal instances always hash alike.
    /// </summary>
    public override int GetHashCode()
    {
      return GetQN().GetHashCode();
    }

    private string GetQN()
    {
      return owner.QualifiedName + "." + AsSciMember.Signature;
    }

    /// <summary>
    /// An empty parameter list. Its text is null and setting it is ignored, pasting is refused, and
    /// Parameters and Objects both yield the shared empty enumerable.
    /// </summary>
    private class ParameterListImpl : SciParameterList
    {
      string SciParameterList.Text 
      { 
        get { return null; } 
        set {}
      }
      bool SciParameterList.CanSetText( string text ) { return false; }
      System.Collections.IEnumerable SciParameterList.Parameters 
      { 
        get { return StubEmptyEnumerable.Instance; } 
      }
      bool SciContainer.CanPaste( SciObject obj, SciObject anchor, bool before )
      {
        return false;
      }
      SciObject SciContainer.Paste( SciObject obj, SciObject anchor, bool before )
      {
        return null;
      }

      System.Collections.IEnumerable SciContainer.Objects
      {
        get { return StubEmptyEnumerable.Instance; }
      }      

      private SciContainer AsSciContainer { get { return this; } }
      private SciParameterList AsSciParameterList { get { return this; } }
    }
  
    /// <summary>
    /// The constructor's return type, expressed as a reference from the constructor to its owning
    /// class.
    /// </summary>
    private class ConstructorTypeImpl : SciType
    {
      /// <summary>
      /// The constructor this type belongs to. owner.owner is the class.
      /// </summary>
      private ImplicitConstructor owner;

      internal ConstructorTypeImpl( ImplicitConstructor owner_ ) { owner = owner_; }

      string SciObject.Language { get { return owner.AsSciObject.Language; } }
      SciProject SciObject.Project { get { return owner.AsSciObject.Project; } }
      SciFile SciObject.ContainingFile { get { return owner.AsSciObject.ContainingFile; } }
      SciScope SciObject.ContainingScope { get { throw new Exception("The method or operation is not implemented."); } }

      SciTextPositions SciObject.Positions
      {
        get { throw new Exception("The method or operation is not implemented."); }
      }

      /// <summary>
      /// The text is empty. The class name is exposed through GetCanonicalText and
      /// ReferencedElement.
      /// </summary>
      string SciObject.GetText() { return string.Empty; }
      bool SciObject.ReadOnly { get { throw new Exception("The method or operation is not implemented."); } }    
      SciUserData SciObject.UserData { get { throw new Exception("The method or operation is not implemented."); } }
      SciObject SciObject.Copy() { throw new Exception("The method or operation is not implemented."); }
      SciObject SciObject.Cut() { throw new Exception("The method or operation is not implemented."); }
      bool SciObject.CanCut() { throw new Exception("The method or operation is not implemented."); }
      void SciObject.Delete() { throw new Exception("The method or operation is not implemented."); }
      bool SciObject.CanDelete() { throw new Exception("The method or operation is not implemented."); }
      SciObject SciObject.Replace( SciObject newObj ) { throw new Exception("The method or operation is not implemented."); }
      bool SciObject.CanReplace( SciObject newObj ) { throw new Exception("The method or operation is not implemented."); }

      bool SciType.isNull() { return false; }
      /// <summary>
      /// Requires the owning class to be a SourceClass, because any other class makes this cast
      /// throw InvalidCastException.
      /// </summary>
      string SciType.GetCanonicalText() { return ((SourceClass)owner.owner).GetQualifiedName(); }      
      bool SciType.isArray() { return false; }
      public bool isConst() { return false; }
      public bool isVolatile() { return false; }
      bool SciType.isVoid() { return false; }
      void SciType.SetText( string text ) { }
      bool SciType.CanSetText( string text ) { return false; }
      SciType SciType.BaseType { get { return null; } }
     
      SciTypeKind SciType.Kind 
      { 
        // isArray always returns false, so Kind is always Builtin and ArrayRank is always 0.
        get { return AsSciType.isArray() ? SciTypeKind.Array : SciTypeKind.Builtin; } 
      }
      int SciType.ArrayRank { get { return AsSciType.isArray() ? 1 : 0; } }

      /// <summary>
      /// The reference is owned by the constructor and points at its class. The setters are ignored
      /// and the Can methods refuse.
      /// </summary>
      SciObject SciReference.Owner { get { return owner; } }
      SciElement SciReference.ReferencedElement 
      { 
        get { return owner.owner; } 
        set {}
      }
      bool SciReference.CanSetReferencedElement( SciElement element ) { return false; }
      string SciReference.ReferenceText 
      { 
        get { return null; } 
        set {}
      }
      bool SciReference.CanSetReferenceText( string text ) { return false; }

      private SciType AsSciType { get { return this; } }
      private SciReference AsSciReference { get { return this; } }
      private SciObject AsSciObject { get { return this; } }
    }

    /// <summary>
    /// Reports Has as true only for Clr_Constructor and leaves all other behaviour to
    /// SourcePropertiesEmpty.
    /// </summary>
    private class Property : SourcePropertiesEmpty
    {
      protected override bool Has( SciProperty property )
      {
        return property == SciProperty.Clr_Constructor;
      }
    }

  }

  /// <summary>
  /// The owner given here must be a SciTemplateInstantiation, because InstantiatedObject casts it
  /// to that type.
  /// </summary>
  public class TemplateImplicitConstructor : ImplicitConstructor, SciTemplateChildInstantiation
  {
    public TemplateImplicitConstructor( SciClass owner ) : base( owner )
    {
    }
    SciObject SciTemplateChildInstantiation.InstantiatedObject
    {
      get
      {
        // Follows the owner to the template it instantiates. A SourceClass yields its plain
        // constructor, while a further ClassInstantiation yields another template constructor so
        // the chain can be followed again. Any other template yields null.
        SciClass sclass = ( SciClass ) ( ( SciTemplateInstantiation ) owner ).InstantiatedTemplate;
        if ( sclass is SourceClass )
        {
          return new ImplicitConstructor( sclass );
        }
        else if ( sclass is Instantiations.ClassInstantiation )
        {
          return new TemplateImplicitConstructor( sclass );
        }
        return null;
      }
    }
    private SciTemplateChildInstantiation AsSciTemplateChildInstantiation { get { return this; } }
  }

}
