/*
 * Status data holder with an id, a message and an ErrorInfo error.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>General status data object.</summary>
public sealed class ProductSnapshot
{
    private int id;

    private string message;

    private ErrorInfo error;

    public ProductSnapshot()
    {
    }
}
