/// <summary>
/// Contracts for a parameterless status callback and for a registration data source that can be
/// checked, read and refreshed.
/// </summary>
internal interface IStatusListener
{
    void Notify();
}

internal interface IRegistrationSource
{
    bool IsAvailable();
    object GetData();
    void Refresh();
}
