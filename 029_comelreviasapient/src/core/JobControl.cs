/*
 * Tracks job progress as a percentage: update adds scaled fractions and passes the rounded running
 * total to the subclass's complete, while cancel only sets the flag read through Canceled.
 */
namespace com.elrevia.sapient.core
{
    public abstract class JobControl
    {
        public abstract void start(string task);
        public abstract void subTask(string name);
        public abstract void complete(int completed);

        private bool canceled;

        public bool Canceled
        {
            get
            {
                return canceled;
            }
        }

        private double scale = 1;
        private double completed = 0;

        public double Scale
        {
            set
            {
                // Multiplies rather than replaces, so setting 0.5 twice leaves scale at 0.25.
                scale *= value;
            }
        }

        public void cancel()
        {
            canceled = true;
        }

        public void update(double delta)
        {
            // With scale 0.5, a delta of 0.2 adds 10 points, and complete receives the whole total
            // so far.
            completed += 100 * delta * scale;
            complete((int)System.Math.Round(completed, System.MidpointRounding.AwayFromZero));
        }
    }
}
