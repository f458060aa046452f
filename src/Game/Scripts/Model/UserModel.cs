using ColorGarden;
using UnityEngine;

namespace Game.Scripts.Model
{
    /// <summary>
    /// Holds no state or behaviour yet.
    /// </summary>
    public class UserModel
    {
        public UserModel()
        {

        }
    }
}
