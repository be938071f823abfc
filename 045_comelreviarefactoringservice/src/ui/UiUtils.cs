namespace com.elrevia.refactoring.service.ui
{
	/// <summary>
	/// Shortcuts over the UiFactory: a message box in one call, and a progress indicator that
	/// shows nothing and is never cancelled.
	/// </summary>
	public class UiUtils
	{
		public static void messageBox( string message, string caption, MBType type )
		{
			MessageBox mb = UiFactoryAccess.Factory.createMessageBox();
			mb.Caption = caption;
			mb.Message = message;
			mb.setType( type );
			mb.show();
		}

		public static ProgressIndicator DummyProgressIndicator
		{
			get
			{
				return new DummyIndicator();
			}
		}

		private class DummyIndicator : ProgressIndicator
		{
			public bool CancelRequested
			{
				get
				{
					return false;
				}
			}

			public void start( int total )
			{
			}

			public void increment()
			{
			}

			public void message( string text )
			{
			}

			public void stop()
			{
			}
		}
	}
}
