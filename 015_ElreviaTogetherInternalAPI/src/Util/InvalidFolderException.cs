/*
 * Message-only exception raised when a path lies outside the project folder.
 */
using System;

namespace Elrevia.Together.InternalAPI.Util {
	
	public class InvalidFolderException : Exception {
		public InvalidFolderException(string message):base(message) {}
	}
}
