/*
 * Model class with only an empty constructor; it holds no state.
 */
namespace Game.Scripts.Model
{
    public class WorldModel
    {
        public WorldModel()
        {
            
        }
    }
}
