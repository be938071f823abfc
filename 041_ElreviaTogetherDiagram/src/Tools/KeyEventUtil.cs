/*
 * Builds a Keys value from a raw Windows key message by adding Shift, Control and Alt flags read
 * from the current keyboard state through the Win32 GetKeyState call. It also tells key-down
 * messages from key-up ones.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace Elrevia.Together.Diagram.Tools
{
	public class KeyEventUtil
	{
		public const int WM_KEYDOWN = 0x100;
		public const int WM_KEYUP = 0x101;
		public const int VK_SHIFT = 0x10;
		public const int VK_CONTROL = 0x11;
		public const int VK_ALT = 0x12;


		[DllImport("User32.dll",  PreserveSig=true, CallingConvention = CallingConvention.StdCall)]
		public static extern short GetKeyState(int VirtualKey);

		/// <summary>
		/// GetKeyState sets the high bit of its 16-bit result while a key is held. For example,
		/// 0xFF80 shifted right by 8 and cast to byte gives 0xFF, whose 0x80 bit marks the key as
		/// down.
		/// </summary>
		public static byte HIBYTE(short value)
		{
			return (byte)(value >> 8);
		}


		public static Keys ProcessKeyMessage(Message message)
		{
			// For key messages, WParam carries the virtual key code.
			Keys keyData = (Keys)(int) message.WParam;

			short x = GetKeyState(VK_SHIFT);

			bool bShiftDown = (0x80 == (HIBYTE(x) & 0x80));
			x = GetKeyState(VK_CONTROL);
			bool bControlDown = (0x80 == (HIBYTE(x) & 0x80));
			x = GetKeyState(VK_ALT);
			bool bAltDown = (0x80 == (HIBYTE(x) & 0x80));

			if (bShiftDown)
				keyData = keyData | Keys.Shift;
			
			if (bControlDown)
				keyData = keyData | Keys.Control;
			
			if (bAltDown)
				keyData = keyData | Keys.Alt;
			
			if (bAltDown || bShiftDown || bControlDown)
				return keyData;
			
			return keyData;
		}

		public static bool IsKeyDown(Message message) 
		{
			return message.Msg == WM_KEYDOWN;
		}

		public static bool IsKeyUp(Message message) 
		{
			return message.Msg == WM_KEYUP;
		}
	}
}
