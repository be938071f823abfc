using System.IO;

using Elrevia.Together.InternalAPI.Util.XmlUtil;

namespace Elrevia.Together.QAui.MetricView
{
	/// <summary>Reads kiviat chart XML document and fills structure to display it</summary>
	internal class KiviatChartReader
	{
		/// <summary>Name of document file.</summary>
		private string fileName;

		private string[] metrics;
		private string[] metricNames;
		private int[] lower;
		private int[] upper;

		private int[] results;
		private string[] chilup;

		private string subject;
		private string subjectFQN;

		/// <summary>Class constructor.</summary>
		/// <param name="fileName">Name of document file.</param>
		internal KiviatChartReader(string fileName)
		{
			this.fileName = fileName;
		}

		/// <summary>Method reads kiviat chart data from its document and fill chart structure.</summary>
		/// <returns><code>true</code> if data was read successfully and <code>false</code> otherwise.</returns>
		public bool ReadDocument()
		{
			// check whether file exists
			if (!System.IO.File.Exists(fileName))
			{
				return false;
			}

			// read data
			XDocument doc = new XDocument(fileName, "root", "UTF-8");
			//Chart header
			XDocNodes chs = doc.Root.GetChilds("Chart");
			// Only the first Chart element supplies the subject; any further ones are ignored.
			if (chs.Count == 0)
			{
				return false;
			}
			XDocNode chN = chs[0];

			subject = chN.GetAttribute("name", "Subject Name?");
			subjectFQN = chN.GetAttribute("fullName", "Subject FQN?");

			//Chart nodes
			chs = doc.Root.GetChilds("node");

			// Returning false before this point leaves the arrays null, so Count and the getters
			// are only usable after this method returned true.
			if (chs.Count == 0)
			{
				return false;
			}

			// These six arrays are parallel: index i describes the metric in the i-th node
			// element, in document order.
			results = new int[chs.Count];
			metrics = new string[chs.Count];
			metricNames = new string[chs.Count];
			lower = new int[chs.Count];
			upper = new int[chs.Count];
			chilup = new string[chs.Count];

			for (int i = 0; i < chs.Count; i++)
			{
				XDocNode subN = chs[i];

				// A missing name or fullName becomes placeholder text rather than null.
				metrics[i] = subN.GetAttribute("name", "Metric ID?");
				metricNames[i] = subN.GetAttribute("fullName", "Metric Name?");
				// Missing numbers fall back to 0, but non-integer text makes int.Parse throw
				// FormatException, which escapes this method.
				results[i] = int.Parse(subN.GetAttribute("value", "0"));
				lower[i] = int.Parse(subN.GetAttribute("lower", "0"));
				upper[i] = int.Parse(subN.GetAttribute("upper", "0"));
				// A missing chup attribute yields an empty string, the same value the bar chart
				// supplies for every dot.
				chilup[i] = subN.GetAttribute("chup", "");
			}
			
			return true;
		}

		/// <summary>Method gets metric id.</summary>
		/// <param name="i">Kiviat chart column index.</param>
		/// <returns>Metric id.</returns>
		public string GetMetricID(int i)
		{
			return metrics[i];
		}

		/// <summary>Method gets metric name.</summary>
		/// <param name="i">Kiviat chart column index.</param>
		/// <returns>Metric name.</returns>
		public string GetMetricName(int i)
		{
			return metricNames[i];
		}

		/// <summary>Method gets metric lower limit.</summary>
		/// <param name="i">Kiviat chart column index.</param>
		/// <returns>Metric lower limit.</returns>
		public int GetLowerLimit(int i)
		{
			return lower[i];
		}

		/// <summary>Method gets metric upper limit.</summary>
		/// <param name="i">Kiviat chart column index.</param>
		/// <returns>Metric upper limit.</returns>
		public int GetUpperLimit(int i)
		{
			return upper[i];
		}

		/// <summary>Method gets metric position where metric of children is at upper limit.</summary>
		/// <param name="i">Kiviat chart column index.</param>
		/// <returns>Metric position where metric of children is at upper limit.</returns>
		public string GetChildrenUpper(int i)
		{
			return chilup[i];
		}

		/// <summary>Method gets kiviat chart column count.</summary>
		/// <returns>Kiviat chart column count.</returns>
		public int Count
		{
			get
			{
				// The length of results is the node count, which equals the length of every
				// parallel array.
				return results.Length;
			}
		}

		/// <summary>Method gets kiviat chart subject.</summary>
		/// <returns>Kiviat chart subject.</returns>
		public string Subject
		{
			get
			{
				return subject;
			}
		}

		/// <summary>Method gets kiviat chart subject FQN.</summary>
		/// <returns>Kiviat chart subject FQN.</returns>
		public string SubjectFQN
		{
			get
			{
				return subjectFQN;
			}
		}

		/// <summary>
		/// Method gets metric value for given index.
		/// </summary>
		/// <param name="i">Kiviat chart column index.</param>
		/// <returns>Metric value.</returns>
		public int GetResult(int i)
		{
			return results[i];
		}
	}
}
