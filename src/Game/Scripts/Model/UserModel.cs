/*
 * Model class with only an empty constructor; it holds no state.
 */
using ColorGarden;
using UnityEngine;

namespace Game.Scripts.Model
{
    public class UserModel
    {
        public UserModel()
        {

        }
    }
}
