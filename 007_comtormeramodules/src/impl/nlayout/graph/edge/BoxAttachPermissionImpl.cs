/*
 * Records, for each of a box's four sides, where edges may attach, and maps those records onto a
 * concrete rectangle. A side's entry is null when the whole side is open, an empty list when the
 * side is closed, and otherwise a list of LineSegment intervals whose ends are fractions from 0 to
 * 1 along the side. The setters and addAttachIntervalToSide move a side between these three
 * states. getSideLineSegments and getSidePlaneSegments scale the fractions by the rectangle's
 * width or height, or fall back to the whole side when the entry is null.
 */
namespace com.tormera.modules.impl.nlayout.graph.edge
{
	public class BoxAttachPermissionImpl : com.tormera.modules.nlayout.graph.edge.BoxAttachPermission
	{
		private const sbyte SIDE_TOP = 12;
		private const sbyte SIDE_RIGHT = 14;
		private const sbyte SIDE_BOTTOM = 16;
		private const sbyte SIDE_LEFT = 18;

		/// <summary>
		/// Deep copy: each side listed in BoxInfo.SIDES gets a fresh list of copied segments, or
		/// null when it has no intervals, so changing the copy leaves this instance untouched.
		/// </summary>
		public virtual com.tormera.modules.nlayout.graph.edge.BoxAttachPermission Copy
		{
			get
			{
				System.Collections.Hashtable newSidePermissions = new System.Collections.Hashtable();
				for (int i = 0; i < com.tormera.modules.nlayout.geometry.BoxInfo.SIDES.Length; i++)
				{
					sbyte sideNo = com.tormera.modules.nlayout.geometry.BoxInfo.SIDES[i];
					newSidePermissions[sideNo] = getAttachPermissionsCopy(sideNo);
				}
				return new com.tormera.modules.impl.nlayout.graph.edge.BoxAttachPermissionImpl(newSidePermissions);
			}
		}
		public virtual bool BoxWhollyAvailable
		{
			get
			{
				return isSideWhollyAvailable(SIDE_LEFT) && isSideWhollyAvailable(SIDE_TOP) && isSideWhollyAvailable(SIDE_RIGHT) && isSideWhollyAvailable(SIDE_BOTTOM);
			}
		}
		/// <summary>
		/// A side is listed when its entry is null (whole side open) or holds at least one
		/// interval; only sides set to an empty list are left out.
		/// </summary>
		public virtual System.Collections.IList SidesAvailableToAttach
		{
			get
			{
				System.Collections.ArrayList sides = new System.Collections.ArrayList();
				System.Collections.IEnumerator keys = mySidePermissions.Keys.GetEnumerator();
				while (keys.MoveNext())
				{
					System.Collections.ArrayList intervals;
					object sideNo = keys.Current;
					intervals = (System.Collections.ArrayList)mySidePermissions[sideNo];
					if (intervals == null || intervals.Count != 0)
					{
						sides.Add(sideNo);
					}
				}
				return sides;
			}
		}

		/// <summary>map&lt;Sides, ArrayList&lt;LineSegment&gt;&gt;
		/// if attach interval isn't set it is pereferable
		/// null else contains valid LineSegments or empty if impossible to attack
		/// </summary>
		private System.Collections.Hashtable mySidePermissions = new System.Collections.Hashtable();

		public BoxAttachPermissionImpl()
		{
			init();
		}


		/// <summary>
		/// The given table is kept as it is, not copied, so the caller and this instance share it;
		/// its keys must be boxed sbyte side codes, because lookups box sbyte values and ToString
		/// casts each key to sbyte.
		/// </summary>
		public BoxAttachPermissionImpl(System.Collections.Hashtable sidePermissions)
		{
			if (sidePermissions == null)
			{
				init();
			}
			else
			{
				mySidePermissions = sidePermissions;
			}
		}


		/// <summary>
		/// All four sides start as null, meaning each side is wholly open for attaching.
		/// </summary>
		private void init()
		{
			mySidePermissions[SIDE_LEFT] = null;
			mySidePermissions[SIDE_TOP] = null;
			mySidePermissions[SIDE_RIGHT] = null;
			mySidePermissions[SIDE_BOTTOM] = null;
		}


		/// <summary>
		/// Returns null both for an invalid side and for a side with no interval list, so Copy
		/// keeps the "wholly available" state.
		/// </summary>
		private System.Collections.ArrayList getAttachPermissionsCopy(sbyte side)
		{
			if (!com.tormera.modules.nlayout.geometry.BoxInfo.sideIsValid(side))
			{
				return null;
			}
			System.Collections.ArrayList perms = (System.Collections.ArrayList)mySidePermissions[side];
			if (perms == null)
			{
				return null;
			}
			System.Collections.ArrayList newPerms = new System.Collections.ArrayList();
			for (int i = 0; i < perms.Count; i++)
			{
				newPerms.Add(((com.tormera.modules.nlayout.geometry.LineSegment)perms[i]).Copy);
			}
			return newPerms;
		}
		/// <summary>
		/// true resets the side to null and drops any intervals it had; false stores an empty list,
		/// which closes the side.
		/// </summary>
		public virtual bool setSideAvailability(sbyte sideNo, bool available)
		{
			if (!(com.tormera.modules.nlayout.geometry.BoxInfo.sideIsValid(sideNo)))
			{
				return false;
			}
			if (available)
			{
				mySidePermissions[sideNo] = null;
			}
			else
			{
				mySidePermissions[sideNo] = new System.Collections.ArrayList();
			}
			return true;
		}
		public virtual bool isSideWhollyAvailable(sbyte sideNo)
		{
			if (!(com.tormera.modules.nlayout.geometry.BoxInfo.sideIsValid(sideNo)))
			{
				return false;
			}
			return mySidePermissions[sideNo] == null;
		}


		/// <summary>
		/// An invalid side counts as closed (true), the opposite of isSideWhollyAvailable, which
		/// returns false for it.
		/// </summary>
		public virtual bool isSideWhollyDepricated(sbyte sideNo)
		{
			if (!com.tormera.modules.nlayout.geometry.BoxInfo.sideIsValid(sideNo))
			{
				return true;
			}
			System.Collections.ArrayList intervals = (System.Collections.ArrayList)mySidePermissions[sideNo];
			// A null entry (open side) and a non-empty list (some intervals) both give false.
			return intervals != null && intervals.Count == 0;
		}


		public virtual bool addAttachIntervalToSide(sbyte sideNo, com.tormera.modules.nlayout.geometry.LineSegment newSegment)
		{
			if (!com.tormera.modules.nlayout.geometry.BoxInfo.sideIsValid(sideNo))
			{
				return false;
			}
			// Both ends must lie in 0..1, since they are later multiplied by the side's length in
			// pixels.
			if (newSegment == null || !positionIsValid(newSegment.Min) || !positionIsValid(newSegment.Max))
			{
				return false;
			}

			System.Collections.ArrayList intervals = (System.Collections.ArrayList)mySidePermissions[sideNo];
			// Adding the first interval to an open side swaps its null for a new list, so the side
			// becomes limited to just this interval.
			if (intervals == null)
			{
				intervals = new System.Collections.ArrayList();
				mySidePermissions[sideNo] = intervals;
			}

			// ArrayList.Add returns the new index, which is never negative, so this returns true
			// whenever the segment gets this far.
			return intervals.Add(newSegment) >= 0;
		}
		private bool positionIsValid(double position)
		{
			return 0 <= position && position <= 1;
		}


		/// <summary>
		/// Returns the stored list itself rather than a copy, so changes to it alter this
		/// instance's permissions.
		/// </summary>
		public virtual System.Collections.IList getAttachIntervals(sbyte sideNo)
		{
			if (!com.tormera.modules.nlayout.geometry.BoxInfo.sideIsValid(sideNo))
			{
				return null;
			}
			return (System.Collections.ArrayList)mySidePermissions[sideNo];
		}


		/// <summary>
		/// Converts a fractional interval into pixel coordinates along one axis, cutting off
		/// fractions with the int cast. For example, a top side with X=10, Width=100 and interval
		/// 0.25..0.5 gives 35..60. An unknown side gives null.
		/// </summary>
		private com.tormera.modules.nlayout.geometry.LineSegment getSideLineSegment(System.Drawing.Rectangle rect, sbyte sideNo, com.tormera.modules.nlayout.geometry.LineSegment attachInterval)
		{
			if (rect.IsEmpty || attachInterval == null)
			{
				return null;
			}
			com.tormera.modules.nlayout.geometry.LineSegment ret = null;
			if (sideNo == SIDE_TOP || sideNo == SIDE_BOTTOM)
			{
				ret = new com.tormera.modules.nlayout.geometry.LineSegment(rect.X + (int)(rect.Width * attachInterval.Min), rect.X + (int)(rect.Width * attachInterval.Max));
			}
			else if (sideNo == SIDE_LEFT || sideNo == SIDE_RIGHT)
			{
				ret = new com.tormera.modules.nlayout.geometry.LineSegment(rect.Y + (int)(rect.Height * attachInterval.Min), rect.Y + (int)(rect.Height * attachInterval.Max));
			}
			return ret;
		}


		/// <summary>
		/// An empty rectangle or an invalid side gives null; an open side gives one whole-side
		/// segment from BoxInfo; a closed side gives an empty list.
		/// </summary>
		public virtual System.Collections.IList getSideLineSegments(System.Drawing.Rectangle rect, sbyte sideNo)
		{
			if (rect.IsEmpty || !com.tormera.modules.nlayout.geometry.BoxInfo.sideIsValid(sideNo))
			{
				return null;
			}
			System.Collections.IList attachIntervals = getAttachIntervals(sideNo);
			System.Collections.ArrayList sides = new System.Collections.ArrayList();
			if (attachIntervals == null)
			{
				com.tormera.modules.nlayout.geometry.LineSegment s = com.tormera.modules.nlayout.geometry.BoxInfo.getSideLineTo(rect, sideNo, null);
				sides.Add(s);
			}
			else
			{
				com.tormera.modules.nlayout.geometry.LineSegment seg;
				System.Collections.IEnumerator it = attachIntervals.GetEnumerator();
				while (it.MoveNext())
				{
					// Any interval that maps to null is skipped, so the result can hold fewer
					// items than the stored intervals.
					seg = getSideLineSegment(rect, sideNo, (com.tormera.modules.nlayout.geometry.LineSegment)it.Current);
					if (seg != null)
					{
						sides.Add(seg);
					}
				}
			}
			return sides;
		}


		/// <summary>
		/// Places the interval on the actual edge as two points. For example, the right side of a
		/// rectangle with X=10, Y=20, Width=100, Height=50 and interval 0.2..0.6 runs from (110,30)
		/// to (110,50).
		/// </summary>
		private com.tormera.modules.nlayout.geometry.PlaneSegment getSidePlaneSegment(System.Drawing.Rectangle rect, sbyte sideNo, com.tormera.modules.nlayout.geometry.LineSegment attachInterval)
		{
			if (rect.IsEmpty || attachInterval == null)
			{
				return null;
			}
			com.tormera.modules.nlayout.geometry.PlaneSegment ret = null;

			double min = attachInterval.Min;
			double max = attachInterval.Max;
			switch (sideNo)
			{
				case SIDE_TOP :
				{
					System.Drawing.Point minPoint = new System.Drawing.Point(rect.X + (int)(rect.Width * min), rect.Y);
					System.Drawing.Point maxPoint = new System.Drawing.Point(rect.X + (int)(rect.Width * max), rect.Y);
					ret = new com.tormera.modules.nlayout.geometry.PlaneSegment(minPoint, maxPoint);
					break;
				}

				case SIDE_LEFT :
				{
					System.Drawing.Point minPoint = new System.Drawing.Point(rect.X, rect.Y + (int)(rect.Height * min));
					System.Drawing.Point maxPoint = new System.Drawing.Point(rect.X, rect.Y + (int)(rect.Height * max));
					ret = new com.tormera.modules.nlayout.geometry.PlaneSegment(minPoint, maxPoint);
					break;
				}

				case SIDE_BOTTOM :
				{
					// The bottom edge lies at Y + Height, and the right edge at X + Width.
					System.Drawing.Point minPoint = new System.Drawing.Point(rect.X + (int)(rect.Width * min), rect.Y + rect.Height);
					System.Drawing.Point maxPoint = new System.Drawing.Point(rect.X + (int)(rect.Width * max), rect.Y + rect.Height);
					ret = new com.tormera.modules.nlayout.geometry.PlaneSegment(minPoint, maxPoint);
					break;
				}

				case SIDE_RIGHT :
				{
					System.Drawing.Point minPoint = new System.Drawing.Point(rect.X + rect.Width, rect.Y + (int)(rect.Height * min));
					System.Drawing.Point maxPoint = new System.Drawing.Point(rect.X + rect.Width, rect.Y + (int)(rect.Height * max));
					ret = new com.tormera.modules.nlayout.geometry.PlaneSegment(minPoint, maxPoint);
					break;
				}
			}

			return ret;
		}


		/// <summary>
		/// Works like getSideLineSegments but returns two-dimensional PlaneSegments, using
		/// BoxInfo.getSideTo for a side that is wholly open.
		/// </summary>
		public virtual System.Collections.IList getSidePlaneSegments(System.Drawing.Rectangle rect, sbyte sideNo)
		{
			if (rect.IsEmpty || !com.tormera.modules.nlayout.geometry.BoxInfo.sideIsValid(sideNo))
			{
				return null;
			}
			System.Collections.IList attachIntervals = getAttachIntervals(sideNo);
			System.Collections.ArrayList sides = new System.Collections.ArrayList();
			if (attachIntervals == null)
			{
				com.tormera.modules.nlayout.geometry.PlaneSegment s = com.tormera.modules.nlayout.geometry.BoxInfo.getSideTo(rect, sideNo, null);
				sides.Add(s);
			}
			else
			{
				com.tormera.modules.nlayout.geometry.PlaneSegment seg;
				System.Collections.IEnumerator it = attachIntervals.GetEnumerator();
				while (it.MoveNext())
				{
					seg = getSidePlaneSegment(rect, sideNo, (com.tormera.modules.nlayout.geometry.LineSegment)it.Current);
					if (seg != null)
					{
						sides.Add(seg);
					}
				}
			}
			return sides;
		}
		public override string ToString()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder("BoxAttachPermission: ");
			// Hashtable order is not fixed, so the sides may be listed in any order.
			System.Collections.IEnumerator it = mySidePermissions.Keys.GetEnumerator();
			while (it.MoveNext())
			{
				sbyte side = (sbyte)it.Current;
				_ = builder.Append("\n\t").Append(com.tormera.modules.nlayout.geometry.BoxInfo.getSideName(side)).Append(" : ").Append(mySidePermissions[side]);
			}
			_ = builder.Append("\n");
			return builder.ToString();
		}
	}
}
