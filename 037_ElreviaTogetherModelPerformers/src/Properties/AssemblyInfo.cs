using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.InternalAPI.SciService;

// The services ServiceProviderBase registers from this assembly.
[assembly: TogetherService(typeof(SciPolicyService), typeof(Elrevia.Together.ModelPerformers.SciPolicyImpl), true, false)]
