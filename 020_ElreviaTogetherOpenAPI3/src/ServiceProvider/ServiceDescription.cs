namespace Elrevia.Together.OpenAPI3.ServiceProvider {
	using System;

	/// <summary>
	/// Provides description for a service being registered.
	/// </summary>
	public class ServiceDescription {
		/// <summary>
		/// Creates instance of the description.
		/// </summary>
		/// <param name="ImplementerType">Type that implements a service.
		/// Must be specified explicitly.</param>
		/// <param name="Singleton">Flag that specifies whether the service implementer is
		/// a singleton (<c>true</c>) or generates a new instance each time a client requests
		/// a service (<c>false</c>).</param>
		/// <param name="NeedStartup">Flag that specifies that an implementer must receive
		/// a final notification when all services are registered to perform some startup
		/// tasks.</param>
		public ServiceDescription(Type ImplementerType, bool Singleton, bool NeedStartup) {
			// The null check runs before any field is set, so a description never holds a null
			// implementer type.
			if ((Type)null == ImplementerType) {
				throw new ArgumentNullException("ImplementerType");
			}

			m_ImplementerType = ImplementerType;

			// Both flags are stored as given; no rule ties them, so a non-singleton may still ask
			// for startup notification.
			m_Singleton = Singleton;
			m_NeedStartup = NeedStartup;
		}

		/// <summary>
		/// Service implementer type.
		/// </summary>
		public Type ImplementerType {
			get {
				return m_ImplementerType;
			}
		}

		/// <summary>
		/// Singleton flag value.
		/// </summary>
		public bool IsSingleton {
			get {
				return m_Singleton;
			}
		}

		/// <summary>
		/// Flag to indicate whether an implementer needs to perform some
		/// startup actions after registration completion.
		/// </summary>
		public bool NeedStartup {
			get {
				return m_NeedStartup;
			}
		}

		/// <summary>
		/// All three fields are readonly, so a description cannot change after construction.
		/// </summary>
		private readonly Type m_ImplementerType;
		private readonly bool m_Singleton;
		private readonly bool m_NeedStartup;
	}
}
