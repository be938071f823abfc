namespace Elrevia.Together.OpenAPI3.Extensibility
{
///<exclude/>
	public delegate void UnloadHandler ();
}
