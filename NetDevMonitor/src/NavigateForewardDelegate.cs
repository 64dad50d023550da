namespace NetDevMonitor
{
    /// <summary>
    /// Called by an <see cref="IAsynchronousNavigateForewardPanel"/> with the result of its validation.
    /// </summary>
    /// <param name="canNavigateForeward">true when the panel's input is valid and the host may go on.</param>
    public delegate void NavigateForewardDelegate(bool canNavigateForeward);
}
