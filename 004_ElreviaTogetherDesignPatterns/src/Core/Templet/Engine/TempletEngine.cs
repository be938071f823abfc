/*
 * Runs a templet through its life cycle. CreateContext builds and loads a TempletContext for an
 * id, and Compile hands that context to its own Compile. Execute runs the context's Execute inside
 * a model batch through TempletBatch. When the templet's registry language is "cpp", Execute first
 * sets up the C++ formatter and resets its FreezeParameters option afterwards.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;
using Elrevia.Together.InternalAPI.IDEInterop;

using Elrevia.Together.DesignPatterns.InternalAPI.Templet;


namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine
{
	/// <summary>
	/// Summary description for TempletEngine.
	/// </summary>
	class TempletEngine: ITempletEngine
	{
		public ITempletContext CreateContext(string sUPID)
		{
			// The context is loaded here, so Compile and Execute receive one that has already gone
			// through Load.
			TempletContext objContext= new TempletContext(sUPID);
			objContext.Load(); 
			return objContext; 
		}
		public bool Compile(ITempletContext objContext)
		{
			TempletContext objTempContext= objContext as TempletContext; 
			return objTempContext.Compile(); 
		}
		public bool Execute(ITempletContext objContext)
		{
			IFormatter formatter = null;
            bool bResult = false;
			TempletContext context= objContext as TempletContext; 
			try
            {
                if (context.Templet != null && context.Templet.RegistryItem != null &&
                    "cpp".Equals(context.Templet.RegistryItem.Language))
                {
                    IFormatterService factory = (IFormatterService)
                        Elrevia.Together.Core.TogetherCore.GetServiceProvider().GetService(typeof(IFormatterService));
                    formatter = factory.getFormatter("cpp");
                    formatter.init();
                    formatter.setOptions("MaxNumOfEmptyLines=0\\;\\n\\t;\\FreezeParameters=true");
                }               
                // The batch calls TempletBatch with the context as its only argument, and the
                // object it returns is unboxed to bool.
                bResult = (bool)ModelAccess.getInstance().getTransactionHelper().
                    ExecuteBatchProcess(new ModelBatch(TempletBatch), new object[] {context});
            }
            finally
            {
                // This runs even when the batch throws, so the options set above never stay in
                // force. The formatter is non-null only on the cpp path.
                if (formatter != null)
                {
                    formatter.setOptions("FreezeParameters=false");
                }
            }
            return bResult; 
		}
		private object TempletBatch(params object[] data)
		{
			if (data==null || data.Length<1) return false; 
			TempletContext objContext= data[0] as TempletContext; 
			if (objContext==null) return false; 
			try
			{
				return objContext.Execute(); 
			}
			catch (Exception e)
			{
				// Execution exceptions are recorded on the context as Executor errors rather than
				// propagated, so the batch reports plain false.
				objContext.AddError(TempletErrorType.Executor, e.Message, "", ""); 
				return false; 
			}
		}
	}
}
