namespace Elrevia.Together.OpenAPI3.ServiceProvider {
	using System;

	/// <summary>
	/// <para>
	/// <c>TogetherPluginAttribute</c> is used to register an assembly with an
	/// OpenAPI plugin. The plugin will be instantiated at the time OpenAPI determines
	/// all plugins are required.
	/// </para>
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public class TogetherPluginAttribute : Attribute 	{
		/// <summary>
		/// <para>
		/// Construct a <c>TogetherPluginAttribute</c> specifying <c>Plugin</c> as the
		/// plugin to be instantiaed.
		/// </para>
		/// </summary>
		/// <param name="Plugin">the plugin type</param>
		/// <exception cref="System.ArgumentNullException">
		/// if the plugin is <c>null</c>
		/// </exception>
		public TogetherPluginAttribute(Type Plugin) {
			// Rejecting null here means the Plugin property never returns null for a constructed
			// attribute.
			if ((Type)null == Plugin) {
				throw new ArgumentNullException("Plugin");
			}

			m_Plugin = Plugin;
		}

		/// <summary>The OpenAPI plugin type whose instantiation is wanted.</summary>
		public Type Plugin {
			get {
				return m_Plugin;
			}
		}

	     /// <summary>
	     /// Set only by the constructor; AllowMultiple lets one assembly carry several of these
	     /// attributes, one per plugin type.
	     /// </summary>
	     private Type m_Plugin;
	}
}
