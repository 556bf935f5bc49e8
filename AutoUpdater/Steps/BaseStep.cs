namespace AutoUpdater.Steps
{
    public enum StepExecuteResult
    {
        StepExecuteSuccess,
        StepExecuteFailure
    }

    /// <summary>
    /// A step of the update. frmUpdater creates every class of this namespace that derives
    /// directly from BaseStep, passing itself, and runs them in RunIndex order.
    /// </summary>
    public abstract class BaseStep
    {
        protected readonly frmUpdater Updater;

        protected BaseStep(frmUpdater updater)
        {
            Updater = updater;
        }

        public abstract int RunIndex { get; }

        /// <summary>
        /// Whether the step has anything to do; a step whose condition fails is skipped.
        /// </summary>
        public virtual bool Condition()
        {
            return true;
        }

        public abstract StepExecuteResult Execute();
    }
}
