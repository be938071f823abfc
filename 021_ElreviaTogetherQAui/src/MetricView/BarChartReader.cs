using System.IO;

using Elrevia.Together.InternalAPI.Util.XmlUtil;

namespace Elrevia.Together.QAui.MetricView
{
	/// <summary>Reads bar chart XML document and fills structure to display it</summary>
	internal class BarChartReader : BarChartDataProvider
	{
		/// <summary>Name of document file.</summary>
		private string fileName;

		private string metricID;
		private string metricName;
		private int lower;
		private int upper;

		private int[] results;
		private string[] subjects;
		private string[] subjectFQNs;

		/// <summary>Class constructor.</summary>
		/// <param name="fileName">Name of document file.</param>
		internal BarChartReader(string fileName)
		{
			this.fileName = fileName;
		}

		/// <summary>Method read bar chart data from its document and fill chart structure.</summary>
		/// <returns><code>true</code> if data was read successfully and <code>false</code> otherwise.</returns>
		public bool ReadDocument()
		{
			// check whether file exists
			if (!System.IO.File.Exists(fileName))
			{
				return false;
			}

			// The file is loaded with "root" as the expected root element and UTF-8 as its
			// encoding.
			XDocument doc = new XDocument(fileName, "root", "UTF-8");
			XDocNodes chs = doc.Root.GetChilds("Chart");
			//Chart header
			if (chs.Count == 0)
			{
				return false;
			}
			// Only the first Chart element is read; any further Chart elements are ignored.
			XDocNode chN = chs[0];

			metricID = chN.GetAttribute("name", "Metric id?");
			metricName = chN.GetAttribute("fullName", "Metric name?");

			// A missing limit falls back to 0, but text that is not an integer makes int.Parse
			// throw FormatException, which escapes this method.
			lower = int.Parse(chN.GetAttribute("lower", "0"));
			upper = int.Parse(chN.GetAttribute("upper", "0"));

			//Chart nodes
			chs = doc.Root.GetChilds("node");

			// Returning false here, or earlier, leaves the arrays null, so Count and the getters
			// are only usable after this method returned true.
			if (chs.Count == 0)
			{
				return false;
			}

			// The three arrays are parallel: entry i of each comes from the i-th node element, in
			// document order.
			results = new int[chs.Count];
			subjects = new string[chs.Count];
			subjectFQNs = new string[chs.Count];

			for (int i = 0; i < chs.Count; i++)
			{
				XDocNode subN = chs[i];

				// A missing name or fullName becomes placeholder text rather than null.
				subjects[i] = subN.GetAttribute("name", "Subject Name?");
				subjectFQNs[i] = subN.GetAttribute("fullName", "Subject FQN?");
				results[i] = int.Parse(subN.GetAttribute("value", "0"));
			}
			
			return true;
		}

		/// <summary>Method gets metric ID.</summary>
		/// <returns>Metric ID.</returns>
		public string MetricID
		{
			get
			{
				return metricID;
			}
		}

		/// <summary>Method gets metric name.</summary>
		/// <returns>Metric name.</returns>
		public string MetricName
		{
			get
			{
				return metricName;
			}
		}

		/// <summary>Method gets metric lower limit.</summary>
		/// <returns>Metric lower limit.</returns>
		public int LowerLimit
		{
			get
			{
				return lower;
			}
		}

		/// <summary>Method gets metric upper limit.</summary>
		/// <returns>Metric upper limit.</returns>
		public int UpperLimit
		{
			get
			{
				return upper;
			}
		}

		/// <summary>Method gets bar chart row count.</summary>
		/// <returns>Bar chart row count.</returns>
		public int Count
		{
			get
			{
				return results.Length;
			}
		}

		/// <summary>Method gets subject for given index.</summary>
		/// <param name="i">Bar chart row index.</param>
		/// <returns>Subject.</returns>
		public string GetSubject(int i)
		{
			return subjects[i];
		}

		/// <summary>Method gets subject FQN for given index.</summary>
		/// <param name="i">Bar chart row index.</param>
		/// <returns>Subject FQN.</returns>
		public string GetSubjectFQN(int i)
		{
			return subjectFQNs[i];
		}

		/// <summary>
		/// Method gets metric value for given index.
		/// </summary>
		/// <param name="i">Bar chart column index.</param>
		/// <returns>Metric value.</returns>
		public int GetResult(int i)
		{
			return results[i];
		}
	}
}
