/*
 * Holds shared string constants, such as view type, namespace, position and model names, that
 * other XMI exchange classes use as names; several start with a dollar sign.
 */
namespace Elrevia.Together.XMIExchange.util
{
	public class XMIConstants
	{
		public const System.String VIEW_TYPE = "viewType";
		public const System.String DOC = "$explanation";
		public const System.String UNIQUE_NAME = "$uniqueName"; // NOI18N
		public const System.String NAMESPACE = "namespace";
		public const System.String POSITION = "$position";
		public const System.String CONST = "const";
		public const System.String DIRECTORY_PACKAGE = "$directoryPackage";
		public const System.String MODEL = "$model";
		public const System.String PHYSICAL_PACKAGE = "$physical_package";
	}
}
