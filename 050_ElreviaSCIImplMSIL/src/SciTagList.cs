/*
 * Provides a tag list and container for library objects that holds no tags and accepts no changes.
 * Each member reports itself through ClsLibImplState.IndicateState as not implemented, naming the
 * fallback it takes, and then returns that fallback: null, the shared empty enumerable, or
 * nothing. CanSetTagValue and CanPaste answer false without reporting anything.
 */
using System;
using System.Collections;

namespace Elrevia.SCI.Impl.MSIL
{
  public class ClsTagListLib : SciTagList, SciContainer
  {
//-------------------------------------
// Interface SciTagList
//-------------------------------------
    string SciTagList.Text
    {
	  get
	  {
        ClsLibImplState.IndicateState( ImplState.NotImplemented, ImplAction.ReturnNull );
        return null;
	  }
    }

    IEnumerable SciTagList.Tags()
    {
      ClsLibImplState.IndicateState( ImplState.NotImplemented, ImplAction.ReturnEmptyStubEnumerable );
      // Returns the shared StubEmptyEnumerable.Instance, matching the ReturnEmptyStubEnumerable
      // action just reported.
      return StubEmptyEnumerable.Instance;
    }

    IEnumerable SciTagList.Tags( String name )
    {
      ClsLibImplState.IndicateState( ImplState.NotImplemented, ImplAction.ReturnEmptyStubEnumerable );
      return StubEmptyEnumerable.Instance;
    }

    SciTag SciTagList.GetTag( String name )
    {
        ClsLibImplState.IndicateState( ImplState.NotImplemented, ImplAction.ReturnNull );
        return null;
    }

    String SciTagList.GetTagValue( String name )
    {
        ClsLibImplState.IndicateState( ImplState.NotImplemented, ImplAction.ReturnNull );
        return null;
    }

    void SciTagList.SetTagValue( String name, String value )
    {
      // Setting a value does nothing beyond reporting the state.
      ClsLibImplState.IndicateState( ImplState.NotImplemented, ImplAction.DoNothing );
    }

    bool SciTagList.CanSetTagValue( String name, String value )
    {
      return false;
    }

//-------------------------------------
// Interface SciContainer
//-------------------------------------
    private SciTagList AsSciTagList
    {
      get
      {
        return this;
      }
    }

    private SciContainer AsSciContainer
    {
      get
      {
        return this;
      }
    }

    IEnumerable SciContainer.Objects
    {
	  get
	  {
        ClsLibImplState.IndicateState( ImplState.NotImplemented, ImplAction.ReturnEmptyStubEnumerable );
        return StubEmptyEnumerable.Instance;
	  }
    }

    SciObject SciContainer.Paste( SciObject obj, SciObject anchor, bool before )
    {
	  // CanPaste always answers false, so Paste returns null here before any state is reported.
	  if( !AsSciContainer.CanPaste( obj, anchor, before ) )
	    return null;

      ClsLibImplState.IndicateState( ImplState.NotImplemented, ImplAction.ReturnNull );
      return null;
    }

    bool SciContainer.CanPaste( SciObject obj, SciObject anchor, bool before )
    {
	  return false;
    }

  }
}
