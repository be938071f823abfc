/*
 * Receives the symbol manager produced by parsing a single file.
 */
using com.elrevia.cbuilder.parser;

namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{
    public delegate void ParserResultHandler(SymbolManager sm);
}
