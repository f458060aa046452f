using System;
using System.Collections.Generic;

namespace Game.ElroTec.Scripts
{
    /// <summary>
    /// The world list, read from JSON; the first map is the default world.
    /// </summary>
    [Serializable]
    public class GameData
    {
        public List<MapDescription> maps = new List<MapDescription>();
    }

    /// <summary>
    /// One world of the list; id names the world's map asset in GameLogic.WorldsAccess.
    /// </summary>
    [Serializable]
    public class MapDescription
    {
        public string id;
    }
}
