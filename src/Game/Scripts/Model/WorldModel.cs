namespace Game.Scripts.Model
{
    /// <summary>
    /// Holds no state or behaviour yet.
    /// </summary>
    public class WorldModel
    {
        public WorldModel()
        {
            
        }
    }
}
