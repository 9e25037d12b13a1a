/*
 * Data holder for an id, machine name, two state flags and creation time.
 */
using System;

public sealed class SessionRecord2
{
    private int id;

    private string machineName;

    private bool hasWorkInProgress;

    private bool holdsAllLocks;

    private DateTime createdAt;

    public SessionRecord2()
    {
    }
}
