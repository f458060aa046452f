/*
 * Saved state of one map tile: its map id, 2D coordinates, completion and star values, and the
 * blocks already drawn. ToString and ToStringKey build the same "map,x,y" text that
 * TilesPersistency uses as its dictionary key. GetTileStateKey also appends the drawn-block count.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace ColorGarden
{
    [JsonObject]
    public class TileState
    {
        public string MapId;
        public Coords2D Coords;

        public int CompletedHight;
        public bool DidShare;
        public int EarnedStars;
        public int StarsHarvestingAmount;
        public bool IsBoughtByEnergy;
        public List<Coords3D> BlocksAlreadyDrawn;

        public TileState()
        {
            BlocksAlreadyDrawn = new List<Coords3D>();
        }

        public string GetTileStateKey()
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.Append(MapId);
            stringBuilder.Append(',');
            stringBuilder.Append(Coords.x);
            stringBuilder.Append(',');
            stringBuilder.Append(Coords.y);
            stringBuilder.Append(',');
            // Map "A" at (2,3) with 5 drawn blocks gives "A,2,3,5". A null list gives
            // "A,2,3,EMPTY".
            stringBuilder.Append(BlocksAlreadyDrawn == null? "EMPTY" : BlocksAlreadyDrawn.Count.ToString());

            return stringBuilder.ToString();
        }

        public override string ToString()
        {
            // The constructor does not create Coords, so it must be set before this runs.
            return string.Format("{0},{1},{2}", MapId, Coords.x, Coords.y);
        }

        public static string ToStringKey(string map, Vector2 placement)
        {
            // Vector2 components are floats, and whole values such as 2f print as "2", which
            // matches ToString for the same tile.
            return string.Format("{0},{1},{2}", map, placement.x, placement.y);
        }

        public bool ContainsBlock(Vector3Int coords)
        {
            // Linear search that compares all three coordinates.
            var tileBlock = BlocksAlreadyDrawn.FirstOrDefault(at => at.x == coords.x && at.y == coords.y && at.z == coords.z);
            return tileBlock != null;
        }

        public void AddBlock(Vector3Int coords)
        {
            // Does not check for an existing entry, so the same block can be added twice unless
            // the caller checks ContainsBlock first.
            BlocksAlreadyDrawn.Add(new Coords3D {x = coords.x, y = coords.y, z = coords.z});
        }
    }
}
