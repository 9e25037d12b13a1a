/*
 * Plain data holder with private fields for an id, machine name, acquiree, duration and creation
 * time.
 */
using System;

public sealed class FileRecord
{
    private int id;

    private string machineName;

    private string acquiree;

    private int durationSeconds;

    private DateTime createdAt;

    public FileRecord()
    {
    }
}
