/*
 * Holds one CSV row as a key string (the first field, which contains @) and a value string (the
 * second field), reached through get and set methods.
 */
using System.Diagnostics;

public sealed class ImportRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string key;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string value;

    public ImportRecord()
    {
    }

    public string GetKey()
    {
        return key;
    }

    public void SetKey(string text)
    {
        key = text;
    }

    public string GetValue()
    {
        return value;
    }

    public void SetValue(string text)
    {
        value = text;
    }
}
