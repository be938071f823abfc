/*
 * Describes a code inspector extension and builds its runnable form on request. The plugin creates
 * the executable from the run class. The new inspector then gets this descriptor's parameter
 * registry and is configured with the analyzer registry. Reading Registry also builds an
 * executable and does not keep it.
 */
namespace com.elrevia.sapient.internals.core
{
    using com.elrevia.sapient;
    using com.elrevia.sapient.core;

    public class CodeInspector : Extension, ICodeInspectorDescriptor
    {
        private IAnalyzerRegistry analyzerRegistry;
        private bool myDefault;

        public bool Default
        {
            get
            {
                return myDefault;
            }
        }


        public IAnalyzerRegistry Registry
        {
            get
            {
                // The created inspector is dropped. The call still configures it against
                // analyzerRegistry and logs if creation fails.
                createExecutable();
                return analyzerRegistry;
            }
        }


        internal CodeInspector(string id, string name, string category, ParameterRegistry parameters, string runclass, Plugin plugin, IAnalyzerRegistry analyzerRegistry, bool isDefault) : base(id, name, category, parameters, runclass, plugin)
        {
            this.analyzerRegistry = analyzerRegistry;
            myDefault = isDefault;
        }

        public ICodeInspector createExecutableCodeInspector()
        {
            return createExecutable();
        }

        private ICodeInspector createExecutable()
        {
            ICodeInspector inspector = plugin.createCodeInspectorExecutable(runclass);
            // A null from the plugin is logged at status 3 under the CodeInspector.1 key and
            // returned unchanged, so callers of createExecutableCodeInspector may get null.
            if (inspector == null)
            {
                StaticAnalyzer.Instance.log(3, "CodeInspector.1", new object[] { Name });
            }
            else
            {
                inspector.Parameters = registry;
                inspector.configureRegistry(analyzerRegistry);
            }
            return inspector;
        }
    }
}
