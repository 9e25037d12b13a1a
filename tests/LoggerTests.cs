/*
 * Writes a Debug line and a Warning line that share a fresh marker, then reads the log file back
 * and expects only the Warning line, stamped to the millisecond.
 */
using System;
using System.IO;
using Xunit;

public class LoggerTests
{
    [Fact]
    public void OnlyLinesAtOrAboveTheLevelReachTheLogFile()
    {
        string marker = Guid.NewGuid().ToString("N");
        Logger.Debug("below " + marker);
        Logger.Warning("above " + marker);

        string line = Assert.Single(File.ReadAllLines(StringLookup.GetString(1528222834)), l => l.Contains(marker));
        Assert.Matches(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\.\d{3} \[Warning\] above " + marker, line);
    }
}
