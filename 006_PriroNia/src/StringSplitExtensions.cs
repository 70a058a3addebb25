namespace PriroNia
{
    /// <summary>string.Split(string) as .NET Core has it, for net48.</summary>
    public static class StringSplitExtensions
    {
        public static string[] Split(this string s, string separator, StringSplitOptions options = StringSplitOptions.None)
        {
            return s.Split(new[] { separator }, options);
        }
    }
}
