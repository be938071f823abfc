/*
 * Adds MSIL language support to the host: on load it registers the model and property extension
 * providers under one shared group name, and on post-load it registers a signature helper for the
 * "msil" language with the shared signature processor.
 */
using Elrevia.Together.DiagramInteraction.Signature;

using Elrevia.Together.LanguageSupport.MSIL.ModelPerformers;
using Elrevia.Together.LanguageSupport.MSIL.Interaction;
using Elrevia.Together.LanguageSupport.MSIL.Properties;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;

namespace Elrevia.Together.LanguageSupport.MSIL
{
    /// <summary>
    /// Plug-in class for the MSIL language support library.
    /// </summary>  
    public class MsilModule : TogetherPlugin 
    {
        /// <summary>
        /// Group name handed to both extension providers for their registration.
        /// </summary>
        const string GROUP = "Module.LanguageSupport.MSIL";

        public override void OnPreload() 
        {
            base.OnPreload();
        }
        
        public override void OnLoad() 
        {
            // The Loaded flag is set before loading, so repeated OnLoad calls register the
            // providers only once.
            if (Loaded) 
            {
                return;
            }
            Loaded = true;

            IExtensionProviderManager mgr = ExtensionManagerAccess.Manager;
            mgr.Load(new IExtensionProvider[] {
                                               new MsilModelExtensionProvider(GROUP),
                                               new MsilPropertyExtensionProvider(GROUP)});
        }

        public override void OnPostload() {
            // Keyed by "msil", the same language level the registered performers use.
            SignatureProcessor.Instance.AddSignatureHelper("msil", new SignatureHelper());
            base.OnPostload();
        }
    }
}
