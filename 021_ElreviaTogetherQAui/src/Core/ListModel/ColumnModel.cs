/*
 * Defines the six columns of the audit list and how each turns an audit message into a display
 * string (GetName) and a sort value (GetValue). ColumnModel fixes their order, which is the column
 * index used by Line, Values, AuditListItem.GetValue and the comparer. Widths survive a rebuild: a
 * new ColumnModel copies the old one's header widths into a static table before creating its
 * columns, and each column constructor reads that table, using its own default when nothing is
 * stored. Properties that throw are traced when debug tracing is on.
 */
using System;
using System.Windows.Forms;
using com.elrevia.sapient.core.plugin.audit;

namespace Elrevia.Together.QAui.Core.ListModel
{
    internal class ColumnModel
	{
		/// <summary>
		/// Shown for any value a column cannot read.
		/// </summary>
		public const string UNDEFINED = "";
		private System.Collections.ArrayList cols = new System.Collections.ArrayList ();
		/// <summary>
		/// Header widths keyed by column id; static, so every ColumnModel shares it.
		/// </summary>
		private static System.Collections.Hashtable width = new System.Collections.Hashtable ();

		internal ColumnModel (ColumnModel old)
		{
			if (old != null)
			{
				// Must run before the columns below are built, since their constructors read the
				// widths Align stores.
				Align (old);
			}
			// Order here is the column index: 0 abbr, 1 description, 2 severity, 3 resource, 4
			// folder, 5 line.
			cols.Add (new Abbr ());
			cols.Add (new Description ());
			cols.Add (new Severity ());
			cols.Add (new Resource ());
			cols.Add (new Folder ());
			cols.Add (new Line ());
		}

		/// <summary>
		/// Stored width for a column id, or 0 when none is stored, which the columns read as "use
		/// the default".
		/// </summary>
		public static int GetWight (string id)
		{
			if (width.ContainsKey (id))
			{
				return (int)width[id];
			}
			return 0;
		}

		private void Align (ColumnModel model)
		{
			for (int i = 0; i < model.Count; i++)
			{
				string id = model[i].Id;
				int wight = model[i].ColumnHeader.Width;
				width[id] = wight;
			}
		}

		public int Count
		{ 
			get
			{
				return cols.Count;
			}
		}

		public Column this[int i]
		{
			get
			{
				return cols[i] as Column;
			}
		}
        
		/// <summary>
		/// One display string per column, in column order; these are the texts list rows show.
		/// </summary>
		public string[] Line (IAuditMessage message)
		{
			string[] arr = new string[Count];

			for (int i = 0; i < Count; i++)
			{
				Column col = cols[i] as Column;
				arr[i] = col.GetName (message);
			}
			return arr;
		}
        
		/// <summary>
		/// One sort value per column, in the same order as Line.
		/// </summary>
		public object[] Values (IAuditMessage message)
		{
			object[] arr = new object[Count];

			for (int i = 0; i < Count; i++)
			{
				Column col = cols[i] as Column;
				arr[i] = col.GetValue (message);
			}
			return arr;
		}
	}

	#region Columns

	internal class Abbr : Column
    {
		private string header;
		private ColumnHeader columnHeader = new ColumnHeader ();

		internal Abbr ()
		{
			// Header text comes from the resource key "audit.table.column." plus the id, e.g.
			// "audit.table.column.abbr".
			this.header = QAResources.GetString ("audit.table.column." + this.Id);
			this.columnHeader.Text = this.Header;
			int wight = ColumnModel.GetWight (this.Id);
			// A stored width of 0 cannot be kept; it falls back to the default of 60.
			this.columnHeader.Width = wight == 0 ? 60 : wight;
		}

		public string Header
		{
			get
			{
				return header;
			}
		}

		public ColumnHeader ColumnHeader
		{
			get
			{
				return columnHeader;
			}
		}

		public string Id
		{
			get
			{
				return "abbr";
			}
		}

		/// <summary>
		/// The analyzer's id, or UNDEFINED when the message has no analyzer or reading it throws.
		/// </summary>
		public string GetName (com.elrevia.sapient.core.plugin.audit.IAuditMessage message)
		{
			try
			{
				if (message.Analyzer != null)
				{
					return message.Analyzer.Id;
				}
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
				{
					Tracer.Trace (Tracer.WARNING, ex);
				}
			}
			return ColumnModel.UNDEFINED;
		}

		public IComparable GetValue (com.elrevia.sapient.core.plugin.audit.IAuditMessage message)
		{
			return GetName (message);
		}
	}

	internal class Description : Column
    {
		private string header;
		private ColumnHeader columnHeader = new ColumnHeader ();

		internal Description ()
		{
			this.header = QAResources.GetString ("audit.table.column." + this.Id);
			this.columnHeader.Text = this.Header;
			int wight = ColumnModel.GetWight (this.Id);
			// Defaults differ per column: 200 here, 60 for abbr and resource, 100 for folder, 40
			// for severity and line.
			this.columnHeader.Width = wight == 0 ? 200 : wight;
		}

		public string Header
		{
			get
			{
				return header;
			}
		}

		public ColumnHeader ColumnHeader
		{
			get
			{
				return columnHeader;
			}
		}

		public string Id
		{
			get
			{
				return "description";
			}
		}

		public string GetName (com.elrevia.sapient.core.plugin.audit.IAuditMessage message)
		{
			try
			{
				// The text as getMessage returns it; UNDEFINED only when it throws.
				return message.getMessage ();
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
				{
					Tracer.Trace (Tracer.WARNING, ex);
				}
			}
			return ColumnModel.UNDEFINED;
		}

		public IComparable GetValue (com.elrevia.sapient.core.plugin.audit.IAuditMessage message)
		{
			return GetName (message);
		}
	}

	internal class Severity : Column
    {
        /// <summary>
        /// Localized labels read once, when the Severity type is first used.
        /// </summary>
        private static readonly string SEVERITY_INFO = QAResources.GetString("audit.severity.Info");
		private static readonly string SEVERITY_WARNING = QAResources.GetString ("audit.severity.Warning");
		private static readonly string SEVERITY_ERROR = QAResources.GetString ("audit.severity.Error");
		private static readonly string SEVERITY_FATAL = QAResources.GetString ("audit.severity.Fatal");

		private string header;
		private ColumnHeader columnHeader = new ColumnHeader ();

		internal Severity ()
		{
			this.header = QAResources.GetString ("audit.table.column." + this.Id);
			this.columnHeader.Text = this.Header;
			int wight = ColumnModel.GetWight (this.Id);
			this.columnHeader.Width = wight == 0 ? 40 : wight;
		}

		public string Header
		{
			get
			{
				return header;
			}
		}

		public ColumnHeader ColumnHeader
		{
			get
			{
				return columnHeader;
			}
		}

		public string Id
		{
			get
			{
				return "severity";
			}
		}

		public string GetName (com.elrevia.sapient.core.plugin.audit.IAuditMessage message)
		{
			try
			{
				// Levels 0 to 3 map to the Info, Warning, Error and Fatal labels; any other level
				// shows as its number, so 7 shows "7".
				switch (message.Severity)
				{
					case 0:
						return SEVERITY_INFO;
					case 1:
						return SEVERITY_WARNING;
					case 2:
						return SEVERITY_ERROR;
					case 3:
						return SEVERITY_FATAL;
					default:
						return message.Severity.ToString();
				}
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
				{
					Tracer.Trace (Tracer.WARNING, ex);
				}
			}
			return ColumnModel.UNDEFINED;
		}

		/// <summary>
		/// Sorts on the raw int so order follows level, not label text; a failed read sorts as 0,
		/// alongside Info.
		/// </summary>
		public IComparable GetValue (com.elrevia.sapient.core.plugin.audit.IAuditMessage message)
		{
			try
			{
				return message.Severity;
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
				{
					Tracer.Trace (Tracer.WARNING, ex);
				}
			}
			return 0;
		}
	}

	internal class Resource : Column
    {
		private string header;
		private ColumnHeader columnHeader = new ColumnHeader ();

		internal Resource ()
		{
			this.header = QAResources.GetString ("audit.table.column." + this.Id);
			this.columnHeader.Text = this.Header;
			int wight = ColumnModel.GetWight (this.Id);
			this.columnHeader.Width = wight == 0 ? 60 : wight;
		}

		public string Header
		{
			get
			{
				return header;
			}
		}

		public ColumnHeader ColumnHeader
		{
			get
			{
				return columnHeader;
			}
		}

		public string Id
		{
			get
			{
				return "resource";
			}
		}

		public string GetName (com.elrevia.sapient.core.plugin.audit.IAuditMessage message)
		{
			try
			{
				// The position's scope name, or UNDEFINED when position, scope or name is missing.
				if (message.Position != null && message.Position.Scope != null)
				{
					string name = message.Position.Scope.Name;
					if (name != null)
					{
						return name;
					}
				}
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
				{
					Tracer.Trace (Tracer.WARNING, ex);
				}
			}
			return ColumnModel.UNDEFINED;
		}

		public IComparable GetValue (com.elrevia.sapient.core.plugin.audit.IAuditMessage message)
		{
			return GetName (message);
		}
	}

	internal class Folder : Column
    {
		private string header;
		private ColumnHeader columnHeader = new ColumnHeader ();

		internal Folder ()
		{
			this.header = QAResources.GetString ("audit.table.column." + this.Id);
			this.columnHeader.Text = this.Header;
			int wight = ColumnModel.GetWight (this.Id);
			this.columnHeader.Width = wight == 0 ? 100 : wight;
		}

		public string Header
		{
			get
			{
				return header;
			}
		}

		public ColumnHeader ColumnHeader
		{
			get
			{
				return columnHeader;
			}
		}

		public string Id
		{
			get
			{
				return "folder";
			}
		}

		public string GetName (com.elrevia.sapient.core.plugin.audit.IAuditMessage message)
		{
			try
			{
				// The position's full file path, or UNDEFINED when there is none.
				if (message.Position != null)
				{
					string path = message.Position.FilePath;
					if (path != null)
					{
						return path;
					}
				}
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
				{
					Tracer.Trace (Tracer.WARNING, ex);
				}
			}
			return ColumnModel.UNDEFINED;
		}

		public IComparable GetValue (com.elrevia.sapient.core.plugin.audit.IAuditMessage message)
		{
			return GetName (message);
		}
	}

	internal class Line : Column
    {
		private string header;
		private ColumnHeader columnHeader = new ColumnHeader ();

		internal Line ()
		{
			this.header = QAResources.GetString ("audit.table.column." + this.Id);
			this.columnHeader.Text = this.Header;
			int wight = ColumnModel.GetWight (this.Id);
			this.columnHeader.Width = wight == 0 ? 40 : wight;
			// Right-aligned so line numbers of different lengths line up.
			this.columnHeader.TextAlign = HorizontalAlignment.Right;
		}

		public string Header
		{
			get
			{
				return header;
			}
		}

		public ColumnHeader ColumnHeader
		{
			get
			{
				return columnHeader;
			}
		}

		public string Id
		{
			get
			{
				return "line";
			}
		}

		public string GetName (com.elrevia.sapient.core.plugin.audit.IAuditMessage message)
		{
			try
			{
				// A negative start line shows as blank.
				if (message.Position != null && message.Position.StartLine >= 0)
				{
					return string.Empty + message.Position.StartLine;
				}
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
				{
					Tracer.Trace (Tracer.WARNING, ex);
				}
			}
			return ColumnModel.UNDEFINED;
		}

		public IComparable GetValue (com.elrevia.sapient.core.plugin.audit.IAuditMessage message)
		{
			try
			{
				if (message.Position != null)
				{
					return message.Position.StartLine;
				}
			}
			catch (Exception ex)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
				{
					Tracer.Trace (Tracer.WARNING, ex);
				}
			}
			return 0;
		}
	}

	#endregion // Columns

}
