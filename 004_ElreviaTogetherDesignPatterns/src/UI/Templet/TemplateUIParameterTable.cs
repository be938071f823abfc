/*
 * Presents template parameters as an editable DataTable with one row per parameter, and works out
 * which parameters are top level. The constructor fills the rows from the list, then initTopLevel
 * searches below each parameter's entity for the entities of other parameters and records those as
 * children. isTopUIParameter answers from that record. GetTemplateUIParameter copies a row's
 * current values back into its parameter, so the result reflects the table as it stands at the
 * time of the call.
 */
using System.Collections;
using System.Data;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.DesignPatterns.UI.Templet
{
	internal class TemplateUIParameterTable : DataTable
	{
		/// <summary>
		/// Column captions are read from resources once, when the class is first used, and the same
		/// strings name the columns.
		/// </summary>
		public static string NAME = DPResources.GetString("$dlg_save_template_col_name");
		public static string DISPLAY_NAME = DPResources.GetString("$dlg_save_template_col_display");
		public static string DEFAULT_VALUE = DPResources.GetString("$dlg_save_template_col_default");
		public static string DESCRIPTION = DPResources.GetString("$dlg_save_template_col_description");
		public static string USE_EXISTENT = DPResources.GetString("$dlg_save_template_col_use_existent");

		/// <summary>
		/// The constructor replaces this with the caller's list itself, so the indexes used by the
		/// public methods refer to that list.
		/// </summary>
		private ArrayList m_arrUIParameters = new ArrayList();
		/// <summary>
		/// Parameters found below another parameter's entity. initTopLevel fills it once, in the
		/// constructor.
		/// </summary>
		private ArrayList m_arrChildParameters = new ArrayList();
		private DataColumn columnName = new DataColumn(NAME, typeof(string));
		private DataColumn columnDisplayName = new DataColumn(DISPLAY_NAME, typeof(string));
		private DataColumn columnDefaultValue = new DataColumn(DEFAULT_VALUE, typeof(string));
		private DataColumn columnDescription = new DataColumn(DESCRIPTION, typeof(string));
		private DataColumn columnUseExistent = new DataColumn(USE_EXISTENT, typeof(bool));

		public TemplateUIParameterTable(ArrayList UIParameters)
		{
			this.m_arrUIParameters = UIParameters;

			// Keeping Name read-only keeps each row matchable to its parameter in
			// GetTemplateUIParameter. UseExistent rejects null, so its cell always casts to bool.
			this.columnName.ReadOnly = true;
			this.Columns.Add(this.columnName);
			this.Columns.Add(this.columnDisplayName);
			this.Columns.Add(this.columnDefaultValue);
			this.Columns.Add(this.columnDescription);
			this.columnUseExistent.AllowDBNull = false;
			this.Columns.Add(this.columnUseExistent);

			// Rows are added in list order, so row k starts out describing parameter k.
			foreach (object item in this.m_arrUIParameters)
			{
				TemplateUIParameter parameter = item as TemplateUIParameter;
				DataRow row = this.NewRow();

				row[this.columnName] = parameter.Name;
				row[this.columnDisplayName] = parameter.DisplayName;
				row[this.columnDefaultValue] = parameter.DefaultValue;
				row[this.columnDescription] = parameter.Description;
				row[this.columnUseExistent] = parameter.UseExistent;

				this.Rows.Add(row);
			}

			initTopLevel();
		}

		public int Count
		{
			get	{ return this.m_arrUIParameters.Count; }
		}

		/// <summary>
		/// True unless initTopLevel found this parameter's entity below another parameter's entity;
		/// an index outside the list throws.
		/// </summary>
		public bool isTopUIParameter(int i)
		{
			TemplateUIParameter parameter = this.m_arrUIParameters[i] as TemplateUIParameter;

			return !this.m_arrChildParameters.Contains(parameter);
		}

		/// <summary>
		/// Finds the first row whose Name equals the parameter's name and writes its four editable
		/// columns into the parameter. When no row matches, the parameter is returned unchanged.
		/// </summary>
		public TemplateUIParameter GetTemplateUIParameter(int i)
		{
			TemplateUIParameter parameter = this.m_arrUIParameters[i] as TemplateUIParameter;

			foreach (DataRow row in this.Rows)
			{
				string sName = (string)row[this.columnName];

				if (sName.Equals(parameter.Name))
				{
					parameter.DisplayName = (string)row[this.columnDisplayName];
					parameter.DefaultValue = (string)row[this.columnDefaultValue];
					parameter.Description = (string)row[this.columnDescription];
					parameter.UseExistent = (bool)row[this.columnUseExistent];
					break;
				}
			}

			return parameter;
		}

		private void initTopLevel()
		{
			for (int i = 0; i < this.m_arrUIParameters.Count; i++)
			{
				TemplateUIParameter parameter = this.m_arrUIParameters[i] as TemplateUIParameter;

				checkDelete(parameter.Entity, i, 0);
			}
		}

		/// <summary>
		/// Recurses through the children of parentEntity and stops at level 3, which reaches three
		/// levels below the starting entity: children at level 0, grandchildren at 1 and
		/// great-grandchildren at 2.
		/// </summary>
		private void checkDelete(Entity parentEntity, int index, int level)
		{
			if (level == 3)
			{
				return;
			}

			// Only a Container has children; an entity of another kind has none to search.
			Container container = parentEntity as Container;
			if (container == null)
			{
				return;
			}

			EntityEnumeration children = container.children();

			while (children.hasMoreElements())
			{
				Entity child = children.next();

				for (int j = 0; j < this.m_arrUIParameters.Count; j++)
				{
					// The parameter being searched from is skipped, so a parameter never marks
					// itself.
					if (j == index)
					{
						continue;
					}

					TemplateUIParameter parameter = this.m_arrUIParameters[j] as TemplateUIParameter;
					Entity entity = parameter.Entity;

					// Entities match by unique-name ID, and each parameter is recorded once. If
					// parameter 0 is a class whose child is parameter 2's entity, parameter 2 is
					// recorded, and isTopUIParameter(2) returns false.
					if (entity.getUniqueName().getID() == child.getUniqueName().getID()
						&& !this.m_arrChildParameters.Contains(parameter))
					{
						this.m_arrChildParameters.Add(parameter);
					}
				}

				// The search goes on below every child, whether or not it matched.
				checkDelete(child, index, level + 1);
			}
		}
	}
}
