// Stand-in that decodes nothing: the program's hidden strings stay hidden. Each id is
// returned as a placeholder made of its own decimal digits, never as the hidden text.
internal static class StringDecoder
{
    internal static string Decode(int id)
    {
        return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    internal static string auj(int id)
    {
        return Decode(id);
    }
}
