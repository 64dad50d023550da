namespace NetDevMonitor
{
    /// <summary>
    /// A page whose "next" step is validated asynchronously: the host calls
    /// <see cref="BeforeNavigateForeward"/> and the page answers through <see cref="ValidationCallback"/>.
    /// </summary>
    public interface IAsynchronousNavigateForewardPanel
    {
        /// <summary>
        /// Validates the page's input and stores its results, then calls the validation callback.
        /// </summary>
        void BeforeNavigateForeward();

        /// <summary>
        /// Sets the callback that receives the result of <see cref="BeforeNavigateForeward"/>.
        /// </summary>
        NavigateForewardDelegate ValidationCallback { set; }
    }
}
