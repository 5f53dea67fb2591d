/// <summary>
/// Internal contract: a running check, an untyped state getter, and Reset.
/// </summary>
internal interface IWorkerControl
{
    bool IsRunning();

    object GetState();

    void Reset();
}
