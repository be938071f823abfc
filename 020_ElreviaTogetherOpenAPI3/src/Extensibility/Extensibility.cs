/*
 * Holds a process-wide loaded flag in static state. Setting the flag to false raises the static
 * Unload event, and the event's add and remove accessors are synchronized.
 */
using System;

namespace Elrevia.Together.OpenAPI3.Extensibility
{
	public class Extensibility
	{
		private static bool s_IsLoaded = false;

		public static bool IsLoaded
		{
			get
			{
				return s_IsLoaded;
			}
			set
			{
				s_IsLoaded = value;

				// Handlers run synchronously on the setter's thread, and they run on every
				// assignment of false, even when the flag was already false.
				if (!s_IsLoaded && _unload != null)
					_unload();
			}
		}

		private static UnloadHandler _unload;

		public static event UnloadHandler Unload
		{
			[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_unload = (UnloadHandler)Delegate.Combine(_unload, value);
			}
			[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_unload = (UnloadHandler) Delegate.Remove (_unload, value);
			}
		}
	}
}
