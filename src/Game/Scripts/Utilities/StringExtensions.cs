namespace Game.Scripts.Utilities
{
    public static class StringExtensions
    {
        public static string ToShortenedString(this double value)
        {
            // Above 100 billion the decimal is dropped: 123,456,000,000 gives "123B",
            // 12,345,000,000 gives "12.3B".
            if (value >= 100_000_000_000) return (value / 1_000_000_000).ToString("#,0") + "B";
            
            if (value >= 10_000_000_000) return (value / 1_000_000_000).ToString("0.#") + "B";
            
            if (value >= 100_000_000) return (value / 1_000_000).ToString("#,0") + "M";
         
            if (value >= 10_000_000) return (value / 1_000_000).ToString("0.#") + "M";
            
            if (value >= 100_000) return (value / 1_000).ToString("#,0") + "K";

            if (value >= 10_000) return (value / 1_000).ToString("0.#") + "K";

            // Below 10,000 the full value is shown with a group separator, rounded to a whole
            // number.
            return value.ToString("#,0");
        }
    }
}
