/*
 * Turns logger calls and SCI and APT objects into readable text for debug logging. A static
 * constructor uses reflection to build four tables that map each integer kind constant to its
 * field name. The two kingToString overloads and sciObjectToString look kinds up in those tables.
 * The debug method indents nested messages using a static depth counter that every instance
 * shares.
 */
namespace com.elrevia.sapient.converter.sci
{
	using Elrevia.SCI;
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.util;
	using System;
	using System.Collections;
	using System.Reflection;
	using System.Text;

	public class Support
	{
		/// <summary>
		/// Current nesting depth for debug output. Because it is static, every Support instance
		/// reads and changes the same counter.
		/// </summary>
		private static int ourLevel;
        
        /// <summary>
        /// Each table maps a constant's int value to its field name. The static constructor fills
        /// all four.
        /// </summary>
        private static Hashtable ourAptKinds;
        private static Hashtable ourExprKinds;
		private static Hashtable ourStmtKinds;
        private static Hashtable ourElementKinds;
        
        /// <summary>
        /// Sets the shared depth back to zero, so creating any instance resets the indentation for
        /// all instances.
        /// </summary>
        public Support()
		{
            ourLevel = 0;
		}

        /// <summary>
        /// Messages go to ErrorLog only while ErrorLog.debug is set: error uses level 1, info level
        /// 3 and debug level 4.
        /// </summary>
        public void error(String msg)
		{
			if (ErrorLog.debug)
			{
				ErrorLog.log(1, msg);
			}
		}

        public void error(System.Exception ex)
		{
			if (ErrorLog.debug)
			{
                ErrorLog.log(1, ex);
			}
		}

		public void info(String msg)
		{
			if (ErrorLog.debug)
			{
				ErrorLog.log(3, msg);
			}
		}

		/// <summary>
		/// "DONE" closes a nesting level: the depth drops before the indent is built. Any other
		/// message is indented at the current depth, and then the depth rises. Example: "A" logs as
		/// "A" (depth becomes 1), "B" logs as "  B" (depth 2), "DONE" logs as "  DONE" (depth 1).
		/// Extra "DONE" calls push the depth below zero, and the loop then adds no indent.
		/// </summary>
		public void debug(String msg)
		{
			if (ErrorLog.debug)
			{
                String level = null;
                if ("DONE".Equals(msg))
				{
					ourLevel--;
                    StringBuilder buf = new StringBuilder();
					for (int i = 0; i < ourLevel; i++)
					{
                        buf.Append("  ");
					}
                    level = buf.ToString();
				}
				else
				{
                    StringBuilder buf = new StringBuilder();
					for (int i = 0; i < ourLevel; i++)
					{
                        buf.Append("  ");
					}
                    level = buf.ToString();
					ourLevel++;
				}
                ErrorLog.log(4, level + msg);
			}
		}

        /// <summary>
        /// Returns "Name (5)" when the kind is in the table, the bare number otherwise, and an
        /// empty string for null.
        /// </summary>
        public String kingToString(AptObject obj)
        {
            StringBuilder buf = new StringBuilder();
            if (obj != null)
            {
                int kind = obj.Kind;
                if (ourAptKinds.ContainsKey(kind))
                {
                    buf.Append(ourAptKinds[kind]);
                    buf.Append(" (");
                    buf.Append(kind.ToString());
                    buf.Append(")");
                }
                else
                {
                    buf.Append(kind.ToString());
                }
            }
            return buf.ToString();
        }

        /// <summary>
        /// One object can match several of the three types, so each matching part is appended in
        /// turn, joined by " And ".
        /// </summary>
        public String kingToString(SciObject obj)
        {
            StringBuilder buf = new StringBuilder();
            int kind = -1;
            if (obj is SciExpression)
            {
                kind = (int)((SciExpression)obj).Kind;
                if (ourExprKinds.ContainsKey(kind))
                {
                    buf.Append(ourExprKinds[kind]);
                    buf.Append(" (");
                    buf.Append(kind.ToString());
                    buf.Append(")");
                }
                else
                {
                    buf.Append(kind.ToString());
                }
            }
            if (obj is SciStatement)
            {
                kind = (int)((SciStatement)obj).Kind;
                if (buf.Length > 0)
                {
                    buf.Append(" And ");
                }
                if (ourStmtKinds.ContainsKey(kind))
                {
                    buf.Append(ourStmtKinds[kind]);
                    buf.Append(" (");
                    buf.Append(kind.ToString());
                    buf.Append(")");
                }
                else
                {
                    buf.Append(kind.ToString());
                }
            }
			if (obj is SciElement)
			{
                kind = (int)((SciElement)obj).Kind;
                if (buf.Length > 0)
                {
                    buf.Append(" And ");
                }
                if (ourElementKinds.ContainsKey(kind))
                {
                    buf.Append(ourElementKinds[kind]);
                    buf.Append(" (");
                    buf.Append(kind.ToString());
                    buf.Append(")");
                }
                else
                {
                    buf.Append(kind.ToString());
                }
			}
			// A null object matches none of the type tests above, so this check still catches it.
			if (obj == null)
			{
                return "null";
			}
            if (buf.Length == 0)
			{
                return "Undefined kind of ";
			}
            return buf.ToString();
        }

        /// <summary>
        /// Builds the object's text followed by " kind " and kingToString's result, for example "x
        /// kind Name (3)".
        /// </summary>
        public String sciObjectToString(SciObject obj)
        {
            StringBuilder buf = new StringBuilder();
            if (obj is SciExpression)
            {
                String txt = ((SciExpression)obj).GetText();
                buf.Append(txt);
                // When an expression has no text of its own, the owner's text is added so the
                // entry can still be placed.
                if ("<<no text available>>".Equals(txt))
                {
                    SciObject owner = ((SciExpression)obj).Owner;
                    if (owner != null)
                    {
                        buf.Append(" owner " + owner.GetText());
                    }
                }
                buf.Append(" kind " + kingToString(obj));
            }
            if (obj is SciStatement)
            {
                buf.Append(((SciStatement)obj).GetText());
                buf.Append(" kind " + kingToString(obj));
            }
			if (obj is SciElement)
			{
                buf.Append(((SciElement)obj).QualifiedName);
                buf.Append(" kind " + kingToString(obj));
			}
			if (obj == null)
			{
                return "null";
			}
            if (buf.Length == 0)
			{
                return "Undefined text of ";
			}
            return buf.ToString();
        }

		/// <summary>
		/// Reads every declared field of the type, static or instance, and keeps only those whose
		/// value can be cast to int. When two fields share a value, the first name found is kept.
		/// </summary>
		private static Hashtable getInterfaceFields(Type c)
		{
			Hashtable result = new Hashtable();
			FieldInfo[] fields = c.GetFields(BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
			for (int i = 0; i < fields.Length; i++)
			{
				try
				{
					// Skips special-name fields, such as an enum's hidden value__ field.
					if (fields[i].IsSpecialName)
					{
						continue;
					}
					// The type object itself is passed as the target, which static fields ignore.
					// Instance fields then throw ArgumentException, and the catch below skips
					// them.
					int field = (int)fields[i].GetValue(c);
					int index = field;
					if (!result.ContainsKey(index))
					{
						result[index] = fields[i].Name;
					}
				}
				catch (System.ArgumentException)
				{
				}
				catch (System.UnauthorizedAccessException)
				{
				}
			}
			return result;
		}


		/// <summary>
		/// Builds the lookup tables once, before any kind can be turned into a name.
		/// </summary>
		static Support()
		{
            ourLevel = 0;
            ourExprKinds = getInterfaceFields(typeof(SciExpressionKind));
			ourStmtKinds = getInterfaceFields(typeof(SciStatementKind));
            ourElementKinds = getInterfaceFields(typeof(SciElementKind));
            ourAptKinds = getInterfaceFields(typeof(AptObject));
		}
	}
}
