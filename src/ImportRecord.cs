using System.Diagnostics;

/// <summary>
/// Holds one CSV row: the address as the key and the second field as the value.
/// </summary>
public sealed class ImportRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string key;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string value;

    public ImportRecord()
    {
    }

    public string Key()
    {
        return key;
    }

    public void Key(string text)
    {
        key = text;
    }

    public string Value()
    {
        return value;
    }

    public void Value(string text)
    {
        value = text;
    }
}
