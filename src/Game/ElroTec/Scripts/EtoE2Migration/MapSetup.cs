using UnityEngine;

namespace Game.ElroTec.Scripts.EtoE2Migration
{
    /// <summary>
    /// Declares no fields, so a created asset carries no settings.
    /// </summary>
    [CreateAssetMenu]
    public class MapSetup : ScriptableObject
    {
        public MapSetup()
        {

        }
    }
}
