namespace Game.Scripts.Data
{
    /// <summary>
    /// A name paired with an integer weight.
    /// </summary>
    public class RecommendDrawTileModel
    {
        public string Name { get; set; }
        public int Weight { get; set; }
    }
}
