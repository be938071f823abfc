using Elrevia.Together.InternalAPI.ModelView;
using Elrevia.Together.OpenAPI3.ServiceProvider;

// The model view window is served to the start (TogetherInterop2.GetModelView) and to the parts that
// reach it through ModelViewAccess; its module registers the model tree's actions.
[assembly: TogetherService(typeof(Elrevia.Together.ModelView.ModelViewService), true, false, typeof(IModelViewService), typeof(Elrevia.Together.OpenAPI3.ModelView.IModelView))]
[assembly: TogetherPlugin(typeof(Elrevia.Together.ModelView.ModelViewModule))]
