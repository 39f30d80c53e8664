namespace M_C_V
{
    /// <summary>
    /// Base of every view: a caller can disable a view, which then shows DisableMessage instead of
    /// calculations.
    /// </summary>
    public abstract class AbstractMCVView
    {
        private bool enabled = true;

        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        public string DisableMessage
        { get { return "View is disabled."; } }

        public abstract bool Clear();

        public abstract bool Refresh();

        public abstract bool Reset();
    }
}
