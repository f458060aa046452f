/*
 * Model class with only an empty constructor; it holds no state.
 */
namespace Game.Scripts.Model
{
    public class StarsModel
    {
        public StarsModel()
        {
            
        }
    }
}
