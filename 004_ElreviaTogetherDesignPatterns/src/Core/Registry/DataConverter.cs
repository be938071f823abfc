using System;
using System.Collections;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.Core.Templet.Compiler;


namespace Elrevia.Together.DesignPatterns.Core.Registry
{
	/// <summary>
	/// Класс для конвертации внутренних типов данных в строки и наоборот.
	/// </summary>
	internal static class DataConverter
	{
		/// <summary>
		/// Each table maps an enum value to its stored text. The reverse lookups depend on every
		/// text being unique within its table.
		/// </summary>
		private static Hashtable m_htGoals		  = new Hashtable();
		private static Hashtable m_htCategories   = new Hashtable();
		private static Hashtable m_htTypes		  = new Hashtable();
		private static Hashtable m_htShortcutTypes = new Hashtable();

		static DataConverter()
		{
			m_htGoals.Add(PatternGoal.Design, "Design");
			m_htGoals.Add(PatternGoal.SourceCode, "SourceCode");

			m_htCategories.Add(PatternCategory.Class, "Class");
			m_htCategories.Add(PatternCategory.Link, "Link");
			m_htCategories.Add(PatternCategory.Member, "Member");
			m_htCategories.Add(PatternCategory.Unused, "Unused");

			m_htTypes.Add(PatternType.CodePattern, "Code Pattern");
			m_htTypes.Add(PatternType.CodeTemplate, "Code Template");
			m_htTypes.Add(PatternType.DesignTemplate, "Design Template");

			m_htShortcutTypes.Add(PatternShortcutType.Folder, "folder");
			m_htShortcutTypes.Add(PatternShortcutType.Shortcut, "shortcut");
		}
		
		/// <summary>
		/// Преобразование PatternGoal в строку
		/// </summary>
		/// <param name="enValue">Значение PatternGoal</param>
		/// <returns>Строка</returns>
		public static string PatternGoal2Str(PatternGoal enValue)
		{
			return m_htGoals[enValue] as string;
		}

		/// <summary>
		/// Преобразование строки в PatternGoal
		/// </summary>
		/// <param name="sValue">Строка</param>
		/// <returns>Значение</returns>
		public static PatternGoal Str2PatternGoal(string sValue)
		{
			// Unknown or null text falls back to Design, without raising an error.
			PatternGoal enRet = PatternGoal.Design;
			object oElt = InverseSearch(m_htGoals, sValue);
			if (oElt != null)
			{
				enRet = (PatternGoal)oElt;
			}
			return enRet;
		}

		/// <summary>
		/// Преобразование PatternCategory в строку
		/// </summary>
		/// <param name="enValue">Значение PatternCategory</param>
		/// <returns>Строка</returns>
		public static string PatternCategory2Str(PatternCategory enValue)
		{
			return m_htCategories[enValue] as string;
		}

		/// <summary>
		/// Преобразование строки в PatternCategory
		/// </summary>
		/// <param name="sValue">Строка</param>
		/// <returns>Значение</returns>
		public static PatternCategory Str2PatternCategory(string sValue)
		{
			// Unrecognised text becomes Unused.
			PatternCategory enRet = PatternCategory.Unused;
			object oElt = InverseSearch(m_htCategories, sValue);
			if (oElt != null)
			{
				enRet = (PatternCategory)oElt;
			}
			return enRet;
		}

		/// <summary>
		/// Преобразование PatternType в строку
		/// </summary>
		/// <param name="enValue">Значение PatternType</param>
		/// <returns>Строка</returns>
		public static string PatternType2Str(PatternType enValue)
		{
			return m_htTypes[enValue] as string;
		}

		/// <summary>
		/// Преобразование строки в PatternType
		/// </summary>
		/// <param name="sValue">Строка</param>
		/// <returns>Значение</returns>
		public static PatternType Str2PatternType(string sValue)
		{
			// Unrecognised text becomes CodePattern.
			PatternType enRet = PatternType.CodePattern;
			object oElt = InverseSearch(m_htTypes, sValue);
			if (oElt != null)
			{
				enRet = (PatternType)oElt;
			}
			return enRet;
		}

		/// <summary>
		/// Преобразование bool в строку
		/// </summary>
		/// <param name="value">Логическое значение</param>
		/// <returns>Строка</returns>
		public static string Bool2Str(bool value)
		{
			// Формат "y" или "n" для всех локалей.
			if (!value) return "n";
			return "y";
		}

		/// <summary>
		/// Преобразование строки в bool
		/// </summary>
		/// <param name="value">Строка</param>
		/// <returns>Логическое значение</returns>
		public static bool Str2Bool(string value)
		{
			// Only the exact lowercase "y" is true. "Y", "yes" and null all give false.
			return value == "y";
		}

		/// <summary>
		/// Преобразование PatternShortcutType в строку
		/// </summary>
		/// <param name="enValue">Значение PatternShortcutType</param>
		/// <returns>Строка</returns>
		public static string PatternShortcutType2Str(PatternShortcutType enValue)
		{
			return m_htShortcutTypes[enValue] as string;
		}

		/// <summary>
		/// Преобразование строки в PatternShortcutType
		/// </summary>
		/// <param name="sValue">Строка</param>
		/// <returns>Значение</returns>
		public static PatternShortcutType Str2PatternShortcutType(string sValue)
		{
			// Unrecognised text becomes Folder.
			PatternShortcutType enRet = PatternShortcutType.Folder;
			object oElt = InverseSearch(m_htShortcutTypes, sValue);

			if (oElt != null)
			{
				enRet = (PatternShortcutType)oElt;
			}
			return enRet;
		}

		/// <summary>
		/// Поиск элемента по значению в таблице
		/// </summary>
		/// <param name="htTable">Таблица поиска</param>
		/// <param name="sValue">Значение</param>
		/// <returns>Найденный раньше всех совпадающий с значением ключ таблицы</returns>
		private static object InverseSearch(Hashtable htTable, string sValue)
		{
			// This is a linear scan over the table's values. Hashtable order is unspecified, so
			// "first" only matters if a table holds duplicate texts. The comparison is ordinal and
			// case-sensitive, and a null sValue never matches.
			object oRet = null;

			IDictionaryEnumerator enumEntries = htTable.GetEnumerator();
			while (enumEntries.MoveNext())
			{
				string sDfValue = enumEntries.Value as string;

				if (sDfValue.Equals(sValue))
				{
					oRet = enumEntries.Key;
					break;
				}
			}

			return oRet;
		}

		/// <summary>
		/// Converts a comma-separated list of template meta-class names
		/// into their corresponding model meta-class names.
		/// </summary>
		/// <param name="list">comma-separated list of template meta-class names</param>
		/// <returns>comma-separated list of model meta-class names</returns>
		public static string TemplateMetaList2Model(string list)
		{
			System.Text.StringBuilder convertedList = new System.Text.StringBuilder();
			// Both ',' and ';' separate items, and blank items are dropped. The output is always
			// comma-joined, for example "a; ;b" becomes "A,B". A null list throws.
			string[] tokens = list.Split(new char[] { ',', ';' });

			for (int i = 0; i < tokens.Length; i++)
			{
				string value = tokens[i].Trim();
				if (value.Length > 0)
				{
					string model = Elrevia.Together.DesignPatterns.Core.Templet.Compiler.CompilerTables.GetElementMetaclass(value);
					
					if (model == null)
					{
						if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
						{
							Tracer.Trace(Tracer.WARNING, "Cannot convert template metaclass '" + value + "' to model metaclass");
						}
						// A name with no mapping is passed through unchanged rather than dropped,
						// so the item count is preserved.
						model = value;
					}
					if (convertedList.Length > 0)
					{
						convertedList.Append(",");
					}
					convertedList.Append(model);
				}
			}
			return convertedList.ToString();
		}


		/// <summary>
		/// Converts a comma-separated list of model meta-class names
		/// into their corresponding template meta-class names.
		/// </summary>
		/// <param name="list">comma-separated list of model meta-class names</param>
		/// <returns>comma-separated list of template meta-class names</returns>
		public static string ModelMetaList2Template(string list)
		{
			System.Text.StringBuilder convertedList = new System.Text.StringBuilder();
			// This uses the same splitting rules as TemplateMetaList2Model. The output is always
			// comma-joined and blanks are dropped.
			string[] tokens = list.Split(new char[] { ',', ';' });

			for (int i = 0; i < tokens.Length; i++)
			{
				string value = tokens[i].Trim();
				if (value.Length > 0)
				{
					string templet = Elrevia.Together.DesignPatterns.Core.Templet.Compiler.CompilerTables.GetTempletMetaclass(value);
					if (templet == null)
					{
						if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
						{
							Tracer.Trace(Tracer.WARNING, "Cannot convert model metaclass '" + value + "' to template metaclass");
						}
						// A name with no mapping is kept as it stands, so the list keeps the same
						// number of items.
						templet = value;
					}
					if (convertedList.Length > 0)
					{
						convertedList.Append(",");
					}
					convertedList.Append(templet);
				}
			}
			return convertedList.ToString();
		}
	}
}
