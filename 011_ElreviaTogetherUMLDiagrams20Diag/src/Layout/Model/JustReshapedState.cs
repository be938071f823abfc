/*
 * Snapshots a server's reshape code at creation and later reports whether that code is still
 * current; once the server's code changes, the state stops counting as just reshaped unless the
 * code returns to the same value. toString adds the current code in parentheses only while it
 * still matches.
 */
using System.Text;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
	public class JustReshapedState
	{
		public JustReshapedState( Server server )
			: this( server.getCurrentReshapeCode(), server )
		{
		}

		public JustReshapedState( int reshapeCode, Server server )
		{
			myReshapeCode = reshapeCode;
			myServer = server;
		}

		public bool isStillJustReshaped()
		{
			return myServer.getCurrentReshapeCode()== myReshapeCode;
		}

		public string toString()
		{
			var result = new StringBuilder();
			result.Append( "JustReshapedState" ).Append( myReshapeCode );
			if( isStillJustReshaped() )
			{
				result.Append( "(" ).Append( myServer.getCurrentReshapeCode() ).Append( ")" );
			}
			return result.ToString();
		}

		private readonly int myReshapeCode;
		private readonly Server myServer;

		public interface Server
		{
			int getCurrentReshapeCode();
		}
	}
}
