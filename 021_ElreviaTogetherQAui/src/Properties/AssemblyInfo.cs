using System.Runtime.CompilerServices;
using Elrevia.Together.InternalAPI.QA;
using Elrevia.Together.OpenAPI3.ServiceProvider;

// QAManager preloads the QA module (its actions) and runs the audit and metric dialogs; the chart
// documents of metric results are opened through the IQADocumentManager service.
[assembly: TogetherPlugin(typeof(Elrevia.Together.QAui.QAManager))]
[assembly: TogetherService(typeof(IQADocumentManager), typeof(Elrevia.Together.QAui.QADocumentManager), true, false)]
[assembly: InternalsVisibleTo("Elrevia.Together.QAui.Tests")]
