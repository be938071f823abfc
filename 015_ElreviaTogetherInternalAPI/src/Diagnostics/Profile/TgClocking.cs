/*
 * Accumulates the call count and the total elapsed seconds for one named timer. Start records the
 * current time, and Stop adds the elapsed seconds and counts one call. A second Start before Stop
 * is ignored, so the first start time counts, and a Stop without a Start does nothing.
 */
using System;

namespace Elrevia.Together.InternalAPI.Diagnostics.Profile
{
	/// <summary>
	/// Summary description for TgClocking.
	/// </summary>
	internal class TgClocking
	{
		private string m_sName;
    private ulong m_ulCalls;
    private double m_dblExpendedTime;
		private DateTime m_dtStart;
		private bool m_blnStarted;

		#region constructors
		public TgClocking( string sName)
		{
			m_sName = sName;
			m_ulCalls = 0;
			m_dblExpendedTime = 0.0;
			m_blnStarted = false;
		}
		#endregion

		#region public methods
		public void Start()
		{
			if ( ! m_blnStarted) {
				m_dtStart = DateTime.Now;
				m_blnStarted = true;
			}
		}

		public void Stop()
		{
			if ( m_blnStarted) {
				DateTime dtEnd = DateTime.Now;

				TimeSpan dspExpended = dtEnd - m_dtStart;

				m_ulCalls ++;
				m_dblExpendedTime += dspExpended.TotalSeconds;

				m_blnStarted = false;
			}
		}
		#endregion

    #region public properties
    public string Name
    {
      get {
        return m_sName;
      }
    }

    public ulong Calls
    {
      get {
        return m_ulCalls;
      }
    }

    /// <summary>
    /// The setter lets TgClockingTree overwrite the root's total with the sum of its children.
    /// </summary>
    public double ExpendedTime
    {
      set {
        m_dblExpendedTime = value;
      }

      get {
        return m_dblExpendedTime;
      }
    }

    /// <summary>
    /// Average seconds per call, or 0 before the first Stop so there is no division by zero. For
    /// example, 3 calls totalling 1.5 s give 0.5.
    /// </summary>
    public double TimePerCall
    {
      get {
        double dblTpC = 0;
        if ( m_ulCalls > 0) {
          dblTpC = m_dblExpendedTime / m_ulCalls;
        }
        return dblTpC;
      }
    }

    public string AsText
    {
      get {
        string sTmp = m_sName;
        sTmp += "," + m_ulCalls.ToString();
        sTmp += ","+ Seconds2Text( m_dblExpendedTime);
        sTmp += ","+ Seconds2Text( TimePerCall);
        return sTmp;
      }
    }
    #endregion

    internal static string Seconds2Text( double dblValue)
    {
      // F3 keeps three decimals, so 0.5 becomes "0.500" and AsText gives lines like
      // "Load,3,1.500,0.500".
      return dblValue. ToString("F3");
    }
	}
}
