/*
 * Provides a base SciObject type that receives a project at construction, plus a subclass that
 * also keeps the member it was created for. Both implement their interfaces explicitly, so their
 * members can be reached only through an interface-typed reference.
 */
using System;

namespace Elrevia.SCI.Impl.Common.NonSource
{
  public class ObjectBase : SciObject
  {
	  private readonly SciProject project;

    public ObjectBase( SciProject project_ )
    {
		  this.project = project_;
    }

    string SciObject.Language { get { throw new Exception("The method or operation is not implemented."); } }
    SciProject SciObject.Project { get { throw new Exception("The method or operation is not implemented."); } }
    SciFile SciObject.ContainingFile { get { throw new Exception("The method or operation is not implemented."); } }
    SciScope SciObject.ContainingScope { get { throw new Exception("The method or operation is not implemented."); } }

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
    /// <summary>
    /// Lets code inside the class reach the explicitly implemented SciObject members.
    /// </summary>
    private SciObject AsSciObject { get { return this; } }
  }

  public class InterfaceMemberSpecifierStub : ObjectBase, SciInterfaceMemberSpecifier
  {
    /// <summary>
    /// Set once at construction and readable directly as a field, without going through the
    /// interface.
    /// </summary>
    public readonly SciMember member;

    /// <summary>
    /// The project is passed on to ObjectBase, and only the member is kept here.
    /// </summary>
    public InterfaceMemberSpecifierStub( SciProject project, SciMember member_ ):base(project)
    {
      member = member_;
    }

    SciReference SciInterfaceMemberSpecifier.Interface 
    {
      get { throw new Exception("The method or operation is not implemented."); } 
    }
    SciReference SciInterfaceMemberSpecifier.Member 
    {
      get { throw new Exception("The method or operation is not implemented."); } 
    }
    void SciInterfaceMemberSpecifier.SetText( string text ) 
    {
      throw new Exception("The method or operation is not implemented."); 
    }
    bool SciInterfaceMemberSpecifier.CanSetText( string text ) 
    {
      throw new Exception("The method or operation is not implemented."); 
    }
    SciElement SciInterfaceMemberSpecifier.Owner 
    { 
      get { throw new Exception("The method or operation is not implemented."); } 
    }
  }

}
