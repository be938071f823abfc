/*
 * One node in the profiler's call tree. It owns a TgClocking with the node's name and a table of
 * children keyed by name, so one name under one parent maps to one node that accumulates across
 * calls. Children returns a new list sorted by each child's share of its parent's time, largest
 * first, and AsText formats that share together with the clock's figures.
 */
using System;
using System.Collections;

namespace Elrevia.Together.InternalAPI.Diagnostics.Profile
{
	/// <summary>
	/// Summary description for TgClockingTreeItem.
	/// </summary>
	internal class TgClockingTreeItem
	{
		private TgClockingTreeItem m_objParent;
		private TgClocking m_objClocking;
    private Hashtable m_htChildren = new Hashtable();
		#region constructors
		public TgClockingTreeItem( TgClockingTreeItem objParent, string sName)
		{
			m_objParent = objParent;
			m_objClocking = new TgClocking( sName);
		}
		#endregion

    #region public properties
    public TgClockingTreeItem Parent
    {
      get {
        return m_objParent;
      }
    }

    public TgClocking Clocking
    {
      get {
        return m_objClocking;
      }
    }

    public double ExpendedTimeRatio
    {
      get {
        // The root has no parent and reports 100.
        double dblRatio = 100;
        if ( m_objParent != null) {
          try {
            // A child's time as a percentage of its parent's. For example, 0.25 s under a parent
            // with 1 s gives 25.
            dblRatio = 100 * m_objClocking.ExpendedTime / m_objParent.Clocking.ExpendedTime;
          }
          catch ( Exception) {
            dblRatio = 0;
          }
        }

        return dblRatio;
      }
    }

    public ArrayList Children
    {
      get {
        ArrayList colSortedChildren = new ArrayList();
        IDictionaryEnumerator enumHash = m_htChildren.GetEnumerator();
        while (enumHash.MoveNext()) {
          colSortedChildren.Add( enumHash.Value);
        }

        // ItemComparer puts larger shares first. ArrayList.Sort is not stable, so children with
        // equal shares come out in no fixed order.
        colSortedChildren.Sort( new ItemComparer());

        return colSortedChildren;
      }
    }

    public TgClockingTreeItem GetAddChild( string sName)
    {
      TgClockingTreeItem objChild;
      // A missing key yields null through as, and a new child is created and stored under that
      // name.
      objChild = m_htChildren[ sName] as TgClockingTreeItem;
      if ( objChild == null) {
        objChild = new TgClockingTreeItem( this, sName);
        m_htChildren[ sName] = objChild;
      }

      return objChild;
    }

    public string AsText
    {
      get {
        // Produces text such as "25.00% [Load, 3, 0.250, 0.083 ]": the share, then the name, call
        // count, total seconds and seconds per call.
        string sTmp = ExpendedTimeRatio.ToString( "F2");
        sTmp += "% [";
        sTmp += m_objClocking.Name;
        sTmp += ", " + m_objClocking.Calls.ToString();
        sTmp += ", "+ TgClocking.Seconds2Text( m_objClocking.ExpendedTime);
        sTmp += ", "+ TgClocking.Seconds2Text( m_objClocking.TimePerCall);
        sTmp += " ]";
        return sTmp;
      }
    }
    #endregion

    private class ItemComparer : IComparer
    {
      public int Compare(Object x, Object y)
      {
        int iRes = 0;
        TgClockingTreeItem objItem1 = x as TgClockingTreeItem;
        TgClockingTreeItem objItem2 = y as TgClockingTreeItem;
        // Returning -1 when x has the larger share sorts the children in descending order.
        if ( objItem1.ExpendedTimeRatio > objItem2.ExpendedTimeRatio) {
          iRes = -1;
        } else if ( objItem1.ExpendedTimeRatio < objItem2.ExpendedTimeRatio) {
          iRes = 1;
        } else {
          iRes = 0;
        }

        return iRes;
      }
    }

	}
}
