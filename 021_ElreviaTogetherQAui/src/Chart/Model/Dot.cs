namespace Elrevia.Together.QAui.Chart.Model
{
	/// <summary>
	/// One point of a series: its label, full name, value and limits.
	/// </summary>
	internal class Dot
	{
		private string myLabel;
		private string myFullName;
		private double myValue;
		private double myLow;
		private double myUp;
		private string myFqns;


		internal Dot( string label, string fullName, double val, double low, double up, string fqns )
		{
			myLabel = label;
			myFullName = fullName;
			myValue = val;
			myLow = low;
			myUp = up;
			myFqns = fqns;
		}


		public string Label
		{
			get
			{
				return myLabel;
			}
		}


		public string FullName
		{
			get
			{
				return myFullName;
			}
		}


		public double Value
		{
			get
			{
				return myValue;
			}
		}


		public double Low
		{
			get
			{
				return myLow;
			}
		}


		public double Up
		{
			get
			{
				return myUp;
			}
		}


		public override string ToString()
		{
			return myLabel + "=" + myValue + " [" + myLow + ", " + myUp + "]";
		}
	}
}
