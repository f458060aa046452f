/*
 * Shortens numbers with K, M or B suffixes, keeping one decimal from ten up to a hundred of a
 * unit.
 */
namespace Game.Scripts.Utilities
{
    public static class StringExtensions
    {
        public static string ToShortenedString(this double value)
        {
            if (value >= 100_000_000_000) return (value / 1_000_000_000).ToString("#,0") + "B";
            
            // For example, 12,345,678,901 becomes 12.3B, and 123,456,789,012 becomes 123B through
            // the grouped branch.
            if (value >= 10_000_000_000) return (value / 1_000_000_000).ToString("0.#") + "B";
            
            if (value >= 100_000_000) return (value / 1_000_000).ToString("#,0") + "M";
         
            if (value >= 10_000_000) return (value / 1_000_000).ToString("0.#") + "M";
            
            if (value >= 100_000) return (value / 1_000).ToString("#,0") + "K";

            if (value >= 10_000) return (value / 1_000).ToString("0.#") + "K";

            return value.ToString("#,0");
        }
    }
}
