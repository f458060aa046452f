/*
 * Supplies tile preview sprites, caching one per map and tile coordinates and rendering a new one
 * only when the tile's state has changed. The coordinate overloads look up the tile state and map
 * data in the game model and pass them to the state-based overload. That overload compares the
 * cached entry's key with the state's current key and asks the photobooth to render the tile when
 * they differ. Cached entries live until the component is destroyed.
 */
using Assets.Scripts;
using Game.ElroTec.Scripts.Common;
using UnityEngine;
using Utils;

namespace ColorGarden
{
    /// <summary>
    /// A cached sprite together with the tile-state key it was rendered for.
    /// </summary>
    public class TileCachedImageEntry
    {
        public string Key;
        public Sprite Image;
    }

    public class TileImageProvider : MonoSingleton<TileImageProvider>
    {
        /// <summary>
        /// Holds the sprite fetched by the Do context-menu action so it can be inspected.
        /// </summary>
        public Sprite s;
        private MapImageRepository _repo = new MapImageRepository();

        [ContextMenu("Do")]
        public void Do()
        {
            s = GetTileImage("ConvertedOldLevelsDataToNewMapFormat3", new Vector2Int( 0,0 ) );
        }
        
        public Sprite GetTileImage( TileState tileState, Game.ElroTec.Scripts.Data.TileMapData tileData, string mapId )
        {
            Vector2Int coords = new Vector2Int(tileState.Coords.x, tileState.Coords.y);
            TileCachedImageEntry entry = _repo.TryGetTileEntry( mapId, coords );
            string key = tileState.GetTileStateKey();
            
            // A missing entry, a lost sprite or a changed state key each cause a re-render; e.g.
            // once a tile is painted its key differs and the old sprite is replaced in the cache.
            if( entry == null || entry.Image == null ||
                key != entry.Key )
            {
                Sprite image = PhotoboothHost.instance.GenerateTileStateTexture( tileState, tileData );

                entry = new TileCachedImageEntry() { Key = key, Image = image };
                
                _repo.AddEntry( mapId, coords, entry );
            }

            return entry.Image;
        }

        public Sprite GetTileImage( string mapId, Vector2Int coords )
        {
            TileState state = GameLogic.instance.GameModel.GetTileState( mapId, coords );
            
            // Logs and returns null if either lookup fails, so callers must accept a null sprite.
            if(state == null)
            {
                Debug.LogError( $"Could not find tile state {mapId}, {coords}");
                return null;
            }

            Game.ElroTec.Scripts.Data.TileMapData tileData = GameLogic.instance.GameModel.GetTileMapData( mapId , coords.x, coords.y );

            if( tileData == null )
            {
                Debug.LogError($"Could not find tile map {mapId} in TileImageProvider" );
                return null;
            }
            
            return GetTileImage( state, tileData, mapId );
        }
        
        public Sprite GetTileImage(string mapId, int xCoord, int zCoord )
        {
            return GetTileImage( mapId, new Vector2Int( xCoord ,zCoord ) );
        }

        protected override void InternalInit()
        {

        }

        protected override void InternalOnDestroy()
        {
            // Drops all cached entries together with the component.
            _repo.Clear();
        }
    }
}
