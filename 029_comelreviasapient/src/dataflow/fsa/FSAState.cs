namespace com.elrevia.sapient.dataflow.fsa
{
	/// <summary>
	/// One state of an FSA; each check derives its own states from it and numbers them by id.
	/// </summary>
	public class FSAState
	{
		private int id;

		public FSAState(int id)
		{
			this.id = id;
		}

		public int Id
		{
			get
			{
				return id;
			}
		}
	}
}
