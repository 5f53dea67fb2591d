/// <summary>
/// Internal contract with one parameterless, synchronous Shutdown call and no result.
/// </summary>
internal interface IShutdownable
{
    void Shutdown();
}
