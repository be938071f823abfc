namespace Elrevia.Together.Refactoring.Manager
{
    using com.elrevia.refactoring.service.ui;
    using Elrevia.Together.OpenAPI3.IDECore.Progress;
    using Elrevia.Together.OpenAPI3.ServiceProvider;

    /// <summary>
    /// A refactoring's progress shown through the IDE's progress indicator, under the message
    /// given when it was made; shows nothing when the IDE serves none.
    /// </summary>
    internal class ProgressIndicatorImpl : ProgressIndicator
    {
        private string text;
        private IIdeProgress progress;
        private int count;

        public ProgressIndicatorImpl(string message)
        {
            text = message;
        }

        public bool CancelRequested
        {
            get { return progress != null && progress.CancelRequested; }
        }

        public void start(int total)
        {
            count = 0;
            IIdeProgressIndicator indicator =
                ServiceProvider.Instance.GetService(typeof(IIdeProgressIndicator)) as IIdeProgressIndicator;
            if (indicator != null)
                progress = indicator.Start(true, total, text);
        }

        public void increment()
        {
            count++;
            if (progress != null)
                progress.SetProgress(count, text);
        }

        public void message(string text)
        {
            this.text = text;
            if (progress != null)
                progress.Label = text;
        }

        public void stop()
        {
            if (progress != null)
                progress.Stop();
            progress = null;
        }
    }
}
