/*
 * Creates, fetches, renames and deletes configs by file name. A new config takes a parent config
 * and a level string, while Reset takes no arguments.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
	///<exclude/>
	public interface IDesignerConfigManager
	{
		IDesignerConfig CreateConfig(string ConfigFileName, IDesignerConfig ParentConfig, string Level);
		IDesignerConfig GetConfig(string ConfigFileName);
		bool RenameConfig(string OldConfigFileName, string NewConfigFileName);
		void DeleteConfig(string ConfigFileName);
		void Reset ();
	}
}
