/*
 * Contract for a view that is refreshed from a run model and exposes it.
 */
namespace Elrevia.Together.QAui.AuditView
{
    internal interface IViewQA
    {
        void Refresh(CommonRunModel model);

        CommonRunModel RunModel { get; }

        bool IsDisposed { get; }
    }
}
