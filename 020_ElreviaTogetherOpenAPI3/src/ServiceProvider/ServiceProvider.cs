namespace Elrevia.Together.OpenAPI3.ServiceProvider {
	using System;

	/// <para>
	/// Defines the abstract nature of a concrete <c>IServiceProvider</c>.
	/// </para>
	abstract public class ServiceProvider : IServiceProvider {

		/// <summary>
		/// Gets a reference to a concrete <c>ServiceProvider</c>.
		/// </summary>
		public static IServiceProvider Instance {
			get {
				// Holds whichever concrete provider was constructed last, and is null until a
				// subclass is first constructed.
				return (s_ServiceProvider);
			}
		}

		/// <summary>
		/// Returns the requested service.
		/// </summary>
		/// <param name="ServiceType">The type of service requested.</param>
		/// <returns>An object implementing the requested service.</returns>
		public abstract object GetService(Type ServiceType);

		/// <para>
		/// Sets the static reference to the current service provider.
		/// This is where services are registered.
		/// </para>
		protected ServiceProvider() {
			// Each new subclass instance replaces the static reference, so constructing a second
			// provider silently redirects Instance to it.
			s_ServiceProvider = this;
		}

		/// <para>
		/// <c>s_ServiceProvider</c> is the static reference to the
		/// specific concrete service provider.
		/// </para>
		private static IServiceProvider s_ServiceProvider;
	}
}
