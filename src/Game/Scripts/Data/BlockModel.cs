namespace Game.Scripts.Data
{
    /// <summary>
    /// Plain data holder of a type, a count and a name.
    /// </summary>
    public class BlockModel
    {
        public int Type { get; set; }
        public int Count { get; set; }
        public string Name { get; set; }
    }
}
