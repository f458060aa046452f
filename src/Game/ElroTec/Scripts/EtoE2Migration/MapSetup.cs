/*
 * An empty ScriptableObject asset, creatable from the Create menu, holding no data.
 */
using UnityEngine;

namespace Game.ElroTec.Scripts.EtoE2Migration
{
    [CreateAssetMenu]
    public class MapSetup : ScriptableObject
    {
        public MapSetup()
        {

        }
    }
}
