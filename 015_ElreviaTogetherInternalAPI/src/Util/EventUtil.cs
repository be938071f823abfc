/*
 * Reads Windows keyboard messages. ProcessKeyMessage takes the key code from WParam and adds
 * Shift, Control and Alt flags read through GetKeyState rather than from the message.
 */
using System.Windows.Forms;					
using System.Runtime.InteropServices;					

namespace Elrevia.Together.InternalAPI.Util
{
	/// <summary>
	/// Helpers for keyboard messages.
	/// </summary>
	public class EventUtil
	{					
		public const int WM_KEYDOWN		= 0x0100;
		public const int WM_KEYUP		= 0x0101;

		public const int VK_SHIFT = 16;
		public const int VK_CONTROL = 17;
		public const int VK_ALT = 18;

		/// <summary>
		/// The arithmetic shift keeps the sign, so a down state such as -128 (0xFF80) gives 0xFF,
		/// whose 0x80 bit the modifier tests check.
		/// </summary>
		public static byte HIBYTE(short value) 
		{
			return ( byte)(value >> 8);
		}

		
		[ DllImport("User32.dll", EntryPoint="GetKeyState",CallingConvention=CallingConvention.StdCall)]			 
		public static extern short GetKeyState(
			int VirtualKey // Specifies the virtual-key code to check.
			);

	

		public static Keys ProcessKeyMessage( Message message)
		{					
			Keys key = (Keys)(int)message.WParam;
			
			bool isShiftKeyDown = false;				
			bool isCtrlKeyDown = false;
			bool isAltKeyDown = false;
			
			short state = EventUtil.GetKeyState( EventUtil.VK_SHIFT);				
			// A set high-order bit from GetKeyState means the key is down. A low bit alone
			// (toggled) gives HIBYTE 0, which counts as not down.
			isShiftKeyDown = ( 0x80 == ( EventUtil.HIBYTE( state) & 0x80));

			state = EventUtil.GetKeyState( EventUtil.VK_CONTROL);				
			isCtrlKeyDown = ( 0x80 == ( EventUtil.HIBYTE( state) & 0x80));

			state = EventUtil.GetKeyState(  EventUtil.VK_ALT);				
			isAltKeyDown = ( 0x80 == ( EventUtil.HIBYTE( state) & 0x80));
		

			if (isShiftKeyDown)
				key = key | Keys.Shift;

			if (isCtrlKeyDown)
				key = key | Keys.Control;

			if (isAltKeyDown)
				key = key | Keys.Alt;
						

			if ( isAltKeyDown || isShiftKeyDown || isCtrlKeyDown)
			{				
				return key;
				
			}
				
					
			return key;
		}

		public static bool IsKeyDown( Message message)		
		{
			return ( message.Msg == WM_KEYDOWN);
		}

		public static bool IsKeyUp( Message message)		
		{
			return ( message.Msg == WM_KEYUP);
		}	

	}

	
	
}
