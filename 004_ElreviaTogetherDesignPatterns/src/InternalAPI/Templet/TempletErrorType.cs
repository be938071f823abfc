/*
 * The stage that raised an error: loader, compiler, validator or executor.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
    internal enum TempletErrorType
    {
        Loader,
        Compiler,
        Validator,
        Executor
    }
}
