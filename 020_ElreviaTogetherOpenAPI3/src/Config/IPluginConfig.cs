/*
 * Resolves directories as strings: one chosen by PluginConfigDirectory kind, plus fixed getters
 * for the installation and application-user directories.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
	///<exclude/>
	public interface IPluginConfig
	{
		string getDirectory(PluginConfigDirectory enKind);
	
		string GetInstallationDirectory();
	
		string GetApplicationUserDirectory();
	}
}
