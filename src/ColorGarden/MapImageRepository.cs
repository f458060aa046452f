/*
 * Caches tile images in two levels: first by map id, then by tile coordinates. It owns the Unity
 * objects held in each entry's Image, so replacing an entry or clearing the cache destroys the
 * stored images. Both lookup and add create an empty per-map table the first time a map id is
 * seen, so even a lookup miss leaves that map registered.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ColorGarden
{
    public class MapImageRepository
    {
        private Dictionary<string, TileImageRepository> _mapRepo = new Dictionary<string, TileImageRepository>();

        /// <summary>
        /// Returns the stored entry for the coordinates, or the type's default value when none is
        /// stored.
        /// </summary>
        public TileCachedImageEntry TryGetTileEntry(string mapId, Vector2Int coords)
        {
            TileCachedImageEntry entry;
            TileImageRepository mapEntry;
            if (!_mapRepo.TryGetValue(mapId, out mapEntry))
            {
                mapEntry = new TileImageRepository();
                _mapRepo.Add(mapId, mapEntry);
            }
            mapEntry.TryGetValue(coords, out entry);
            return entry;
        }
        
        public void AddEntry(string mapId, Vector2Int coords, TileCachedImageEntry entry)
        {
            TileImageRepository mapEntry;
            if (!_mapRepo.TryGetValue(mapId, out mapEntry))
            {
                mapEntry = new TileImageRepository();
                _mapRepo.Add(mapId, mapEntry);
            }
            TileCachedImageEntry localEntry;
            // The old entry's image is destroyed before the slot is overwritten, so code that
            // still holds the replaced entry must not use its Image afterwards.
            if (mapEntry.TryGetValue(coords, out localEntry))
            {
                if (localEntry.Image != null)
                {
                    Object.Destroy(localEntry.Image);
                }
            }
            mapEntry[coords] = entry;
        }
        
        /// <summary>
        /// Unloads textures and clears all
        /// </summary>
        public void Clear()
        {
            foreach (var mapEntry in _mapRepo)
            {
                // Entries whose value is null are skipped, and each map table is emptied before
                // the outer dictionary is cleared.
                foreach (var itemEntry in mapEntry.Value)
                {
                    if (itemEntry.Value != null && itemEntry.Value.Image != null)
                    {
                        Object.Destroy(itemEntry.Value.Image);
                    }
                }
                mapEntry.Value.Clear();
            }
            _mapRepo.Clear();
        }

        /// <summary>
        /// Per-map table keyed by tile coordinates, used only inside this repository.
        /// </summary>
        private class TileImageRepository : Dictionary<Vector2Int, TileCachedImageEntry>
        {
        }
    }
}
