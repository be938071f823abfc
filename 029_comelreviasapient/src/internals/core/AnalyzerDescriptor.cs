using System;
using com.elrevia.sapient.core;

namespace com.elrevia.sapient.internals.core {
    /// <summary>
    /// Stores information about an implemented analyzer, such as its name,
    /// its implementation class and its configuration parameters.
    /// </summary>
    public sealed class AnalyzerDescriptor: IAnalyzerDescriptor, ICloneable {
        private String id;
        private String name;
        private String impl;
        private String library;
        private IParameterRegistry registry;
        private IAnalyzerCategory category;
        private ICodeInspectorDescriptor inspector;
        private Plugin plugin;

        /// <returns> Returns the analyzer string id. </returns>
        public String Id {
            get {
                return id;
            }
        }

        /// <returns> Returns the analyzer display name. </returns>
        public String Name {
            get {
                return name;
            }
        }

        /// <returns> Returns the name of the analyzer class. </returns>
        public String Implementation {
            get {
                return impl;
            }
        }

        public String Library {
            get {
                return library;
            }
        }

        /// <returns> Returns the parameter registry of this analyzer. </returns>
        public IParameterRegistry ParameterRegistry {
            get {
                return registry;
            }
        }

        /// <returns> Returns the code inspector that this analyzer reports to. May be null if there is no such inspector. </returns>
        public ICodeInspectorDescriptor Inspector {
            get {
                return inspector;
            }
        }

        /// <returns> Returns true if this analyzer is enabled in the parameter registry. </returns>
        public bool Enabled {
            get {
                // With no "enabled" entry the registry is asked for the default false, so such an
                // analyzer counts as disabled.
                return ParameterRegistry.getBooleanValue("enabled", false);
            }
        }

        /// <summary>
        /// Creates a new analyzer descriptor. For internal use only!!
        /// </summary>
        /// <param name="registry"> Parameter registry for this analyzer </param>
        /// <param name="category"> Category of this analyzer </param>
        /// <param name="inspector"> This analyzer's code inspector, can be <code>null</code>. </param>
        /// <param name="plugin"> Plugin that creates the analyzer's executables </param>
        public AnalyzerDescriptor(String id, String name, String impl, String library, IParameterRegistry registry,
                IAnalyzerCategory category, 
                ICodeInspectorDescriptor inspector, Plugin plugin) {
            this.id = id;
            this.name = name;
            this.impl = impl;
            this.library = library;
            this.registry = registry;
            this.category = category;
            this.inspector = inspector;
            this.plugin = plugin;
        }

        /// <summary>
        /// Creates an executable object as needed by the Analyzer.
        /// </summary>
        /// <param name="className"> Name of the class to create </param>
        /// <param name="requiredClass"> Expected superclass </param>
        /// <returns> An instance of the requested class </returns>
        public Object createExecutable(String className, Type requiredClass) {
            // Throws NullReferenceException if the descriptor was built with a null plugin.
            return plugin.createExecutable(className, requiredClass);
        }

        public IAnalyzerCategory getCategory() {
            return category;
        }

        public override String ToString() {
            return "<AnalyzerDescriptor id=" + id + " name=\"" + name + "\" />";
        }

        public Object Clone() {
            // The shallow copy shares the id, name, category, inspector and plugin with the
            // original. Only the registry is replaced below, so the parameter state is
            // independent.
            AnalyzerDescriptor clone = (AnalyzerDescriptor) MemberwiseClone();
            // Throws NullReferenceException when the registry is null.
            clone.registry = (IParameterRegistry) registry.Clone();
            return clone;
        }

        /// <summary>
        /// Just sets the category object. You need to add it to the appropriate
        /// AnalyzerCategory instance as well.
        /// </summary>
        internal void setCategory(IAnalyzerCategory category) {
            this.category = category;
        }

        public override bool Equals(Object obj) {
            // Two descriptors with the same id but different inspectors are not equal;
            // Object.Equals treats two null inspectors as equal.
            if (obj is IAnalyzerDescriptor)
             return this.Id.Equals(((IAnalyzerDescriptor) obj).Id) && Object.Equals(this.Inspector, ((IAnalyzerDescriptor) obj).Inspector);
            else
                return false;
        }

        public override int GetHashCode() {
            // This hashes only the id, which is consistent with Equals because equal descriptors
            // always share an id.
            return this.Id.GetHashCode();
        }

        /// <summary>
        /// Enables or disables this analyzer (by modifying the parameters registry).
        /// </summary>
        /// <param name="enabled"> true enables; false disables this analyzer. </param>
        public void enable(bool enabled) {
            IBooleanParameter p = (IBooleanParameter) ParameterRegistry.getParameter("enabled", 1);
            // With no "enabled" parameter this call does nothing, and Enabled stays false.
            if (p != null) {
                p.setValue(enabled);
            }
        }
    }
}
