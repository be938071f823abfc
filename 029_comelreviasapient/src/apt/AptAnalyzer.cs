/*
 * Routes the analyze* hook for each declaration kind (class, compilation unit, enum, method,
 * model, package, property, variable) into one analyze call. A subclass can override either that
 * single catch-all or just the hooks it needs.
 */
namespace com.elrevia.sapient.apt
{
	
	/// <summary> Simple analyzer that always analyzes the whole model.
	/// 
	/// </summary>
	/// <seealso cref="AptVisitor">
	/// </seealso>
	public class AptAnalyzer:AptVisitor
	{
		/// <summary>
		/// Catch-all that every typed analyze* method below forwards to. It does nothing here.
		/// </summary>
		public virtual void  analyze(AptDeclaration decl)
		{
		}
		
		public virtual void  analyzeClass(AptClass x)
		{
			analyze(x);
		}
		
		public virtual void  analyzeCompilationUnit(AptCompilationUnit x)
		{
			analyze(x);
		}
		
		public virtual void  analyzeEnum(AptEnum x)
		{
			analyze(x);
		}
		
		public virtual void  analyzeMethod(AptMethod x)
		{
			analyze(x);
		}
		
		public virtual void  analyzeModel(AptModel x)
		{
			analyze(x);
		}
		
		public virtual void  analyzePackage(AptPackage x)
		{
			analyze(x);
		}
		
		public virtual void  analyzeProperty(AptProperty x)
		{
			analyze(x);
		}
		
		public virtual void  analyzeVariable(AptVariable x)
		{
			analyze(x);
		}
	}
	
}
