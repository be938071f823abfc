/*
 * Keeps two views of the same timings. A flat table keyed by name adds up a name across every call
 * site, while a TgClockingTree separates the same name by nesting. Start and Stop update both
 * views, and Reset clears both. Report lists the flat entries one per line after a timestamp
 * header, then fills the given TreeView from the tree.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Elrevia.Together.InternalAPI.Diagnostics.Profile
{
  public class TgProfiler
  {
    private Hashtable m_htClockings = new Hashtable();
    private TgClockingTree m_objClockingTree = new TgClockingTree();

    #region constructors
    public TgProfiler()
    {

    }
    #endregion

    #region public methods
    public void StartClocking( string sName)
    {
      GetClocking( sName).Start();
      m_objClockingTree.StartClocking( sName);
    }

    public void StopClocking( string sName)
    {
      // The flat clock stops whatever the nesting is, but the tree stops only when this name is on
      // top of its stack, so the two views can disagree.
      GetClocking( sName).Stop();
      m_objClockingTree.StopClocking( sName);
    }

    public void Reset()
    {
      m_htClockings.Clear();
      m_objClockingTree.Reset();
    }

    public string Report(TreeView tvwProfileTree)
      {
        string sReport = "";

        sReport += "Profiling Report " + System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToLongTimeString() + "\r\n";

        // The entries come in Hashtable order, not sorted by name or time.
        ArrayList colClocks = GetClockings();
        for ( int i = 0; i < colClocks.Count; i ++) {
          TgClocking objClocking = colClocks[i] as TgClocking;
          sReport += objClocking.AsText + "\r\n";
        }

        m_objClockingTree.FillTree(tvwProfileTree);
        return sReport;
      }
    #endregion

    #region public methods
    public ArrayList GetClockings()
    {
      ArrayList colListOfClockings = new ArrayList();
      IDictionaryEnumerator enumHash = m_htClockings.GetEnumerator();
      while (enumHash.MoveNext()) {
        colListOfClockings.Add( enumHash.Value);
      }

      return colListOfClockings;
    }
    #endregion

    private TgClocking GetClocking( string sName)
    {
      TgClocking objClocking;
      objClocking = m_htClockings[ sName] as TgClocking;
      if ( objClocking == null) {
        objClocking = new TgClocking( sName);
        m_htClockings[ sName] = objClocking;
      }

      return objClocking;
    }
  }
}
