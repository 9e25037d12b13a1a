/// <summary>
/// Data holder pairing an id and machine name with an IdCollection.
/// </summary>
public sealed class ProductRecord
{
    private int id;

    private string machineName;

    private IdCollection ids;

    public ProductRecord()
    {
    }
}
