using Elrevia.Together.OpenAPI3.ServiceProvider;

[assembly: TogetherService(typeof(Elrevia.Together.OpenAPI3.Model.Elements.IModelAccessor), typeof(Elrevia.Together.Model3.Elements.ModelAccessor), true, true)]
