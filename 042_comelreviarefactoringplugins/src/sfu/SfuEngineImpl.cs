/*
 * Supplies the search engine. init registers an instance through SfuEngine.setInstance, and search
 * runs SfuReferenceSearcher and wraps its results, marking the result set incomplete when the
 * searcher reports that it did not finish.
 */
using com.elrevia.refactoring.service.sfu;
using com.elrevia.refactoring.service.ui;

namespace com.elrevia.refactoring.plugins.sfu
{
    public class SfuEngineImpl: SfuEngine
    {
        private SfuEngineImpl()
        { }

		public override SfuResultSet search(SfuParameters parameters, ProgressIndicator progress)
		{
            SfuReferenceSearcher searcher = new SfuReferenceSearcher(progress, parameters);
            bool finished = searcher.search();
            return new SfuResultSetImpl(parameters, searcher.Results, !finished);
		}

        public static  void init()
        {
            SfuEngine.setInstance(new SfuEngineImpl());
        }

        public override SfuParametersHelper getParametersHelper(SfuParameters parameters)
        {
            return new SfuParametersHelperImpl(parameters);
        }
    }
}
