/*
 * A plain data holder that pairs a block's integer type and name with a count.
 */
namespace Game.Scripts.Data
{
    public class BlockModel
    {
        public int Type { get; set; }
        public int Count { get; set; }
        public string Name { get; set; }
    }
}
