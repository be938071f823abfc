namespace com.elrevia.sapient.core
{
	/**
	 *  The Parameters keeps track of all the available parameters of
	 *  an analyzer or a verification extension.
	 */
	public interface IParameterRegistry
	{
		/**
		 * Return the parameters kept by this registry
		 */
		IParameter[] getParameters(bool includeHidden);
		/**
		 * return a parameter, given the id, or null if the parameter is not
		 * of the right type
		 */
		IParameter getParameter(string id, int type);
		/**
		 * Add a parameter to this registry
		 * @return false if a parameter with the same id already exists
		 */
		bool addParameter(IParameter parameter);
		/**
		 * Remove a parameter from this registry
		 * @return false if there is no parameter corresponding the spectified id
		 */
		bool removeParameter(string id);
		/**
		 * Remove all parameters 
		 */
		void clear();

		/// <summary>
		/// The typed getters return the default when the id is not present.
		/// </summary>
		bool getBooleanValue(string id, bool defaultValue);
		long getIntegerValue(string id, long defaultValue);
		string getStringValue(string id, string defaultValue);

		/// <summary>
		/// Clone copies the registry; assign overwrites this registry from another one.
		/// </summary>
		object Clone();
		void assign(IParameterRegistry parameterRegistry);

	}
}
