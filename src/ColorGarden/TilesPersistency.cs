/*
 * Keeps tile states in a dictionary keyed by each tile's "map,x,y" ToString text, which allows one
 * entry per map and position. The private dictionary is still serialized because of its
 * JsonProperty attribute.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace ColorGarden
{
    [JsonObject]
    public class TilesPersistency
    {
        [JsonProperty] Dictionary<string, TileState> _tileDictionary = new Dictionary<string, TileState>();

        [JsonIgnore] public IEnumerable<TileState> TileEnumerable => _tileDictionary.Values;

        public bool ContainsTile(TileState tile)
        {
            return ContainsTile(tile.ToString());
        }

        public bool ContainsTile(string key)
        {
            return _tileDictionary.ContainsKey(key);
        }

        public void AddTile(TileState tile)
        {
            // Replaces any earlier tile stored under the same key.
            _tileDictionary[tile.ToString()] = tile;
        }

        public TileState GetTileState(string key)
        {
            // Returns null for an unknown key.
            _tileDictionary.TryGetValue(key, out TileState state);
            return state;
        }
    }
}
