using System;

namespace com.elrevia.sapient.core
{
	/**
	 *  Describes a verification extension.
	 */
	public interface IExtensionDescriptor
	{
		/**
		 * Unique Id of the extension
		 */
		string Id { get; }
		/**
		 * Name of the extension
		 */
		string Name { get; }
		/**
		 * Category of the extension
		 */
		string Category { get; }
		/**
		 * The path to the parent directory of the extension
		 */
		Uri Location { get; }

		/**
		 * The path to the localized files.
		 */
		Uri LocalizedLocation { get; }
		/**
		 * Return the ParameterRegistry
		 */
		IParameterRegistry ParameterRegistry { get; }

		/**
		 * Finds a file located in the "path" directory with respect to "location" URI.
		 * @param path the directory path in which the file has to be found.
		 */
		Uri find(string path);

		/**
		 * Creates an executable extension.
		 * @return the extension
		 */
		IExtension createExecutableExtension();
	}
}
