/// <summary>
/// Text helpers.
/// </summary>
public static class StringUtil
{
    /// <summary>
    /// Fills the text's {0}, {1}, ... slots with the values in order; any other brace is left as it is.
    /// </summary>
    public static string replace(string text, params object[] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            text = text.Replace("{" + i + "}", values[i].ToString());
        }
        return text;
    }
}
