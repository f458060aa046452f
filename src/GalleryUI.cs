/*
 * Fills the gallery grid with one level button per tile of the current map. ShowPanel(true)
 * destroys the old buttons and restarts a coroutine that sorts tiles by earned stars, most first,
 * then by ascending Order, and adds the buttons gradually. Each button gets its image, stars, VIP
 * lock, energy lock and price. A click sends the tile's coordinates to the resource controller.
 * During the tutorial, every button after the second is faded.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Game.ElroTec.Scripts.Data;
using ColorGarden;
using Assets.Scripts;
using Game.Scripts.UI.GameTopPanel;
using UnityEngine.UI;


#pragma warning disable 649
public class GalleryUI : MonoBehaviour
{
    [SerializeField] private LevelButton _levelButtonPrefab;
    [SerializeField] private GameObject _panel;
    [SerializeField] private Transform _gridContainer;

    private Coroutine _gradualCreation;

    public void ShowPanel(bool show)
    {
        _panel.SetActive(show);
        if (show)
        {
            CreateGrid();
        }
    }
    
    private void CreateGrid()
    {
        // Destroy takes effect at the end of the frame, so this loop still visits every existing
        // child.
        foreach (Transform item in _gridContainer)
        {
            Destroy(item.gameObject);
        }

        // Stopping the previous run keeps two coroutines from adding buttons to the same grid when
        // the panel is reopened quickly.
        if (_gradualCreation != null)
        {
            StopCoroutine(_gradualCreation);
        }
        _gradualCreation = StartCoroutine(GradualCreation());
    }

    /// <summary>
    /// Yields every (x, z) index of the 2D array with x in the outer loop. A 2×3 array gives (0,0),
    /// (0,1), (0,2), (1,0), (1,1), (1,2).
    /// </summary>
    private IEnumerable<Vector2Int> GetEnumerableCoords(TileMapData[,] tiles2DArray)
    {
        for (int x = 0; x < tiles2DArray.GetLength(0); x++)
        {
            for (int z = 0; z < tiles2DArray.GetLength(1); z++)
            {
                yield return new Vector2Int(x, z);
            }
        }
    }
    
    /// <summary>
    /// Creates one button every 0.03 s of real time, even while the game is paused.
    /// </summary>
    private IEnumerator GradualCreation()
    {
        var isTutorial = Tutorial.instance.IsInTutorial;
        var currentMap = GameLogic.instance.GameModel.CurrentMapData;

        var enumerableCoords = GetEnumerableCoords(currentMap._tiles);
        // LINQ OrderBy is stable, so tiles with equal stars and equal Order keep the x-then-z
        // order.
        var sortedCoords = enumerableCoords.OrderBy(coords => new TileCompareKey() {Data = currentMap._tiles[coords.x, coords.y], Coords = coords, MapId = currentMap.Name}
            ,new TileComparer());

        int order = 1;
        
        foreach (var coords in sortedCoords)
        {
            var tileData = currentMap._tiles[coords.x, coords.y];
            var tileState =
                GameLogic.instance.GameModel.GetTileState(currentMap.Name,coords);
            var newButton = Instantiate(_levelButtonPrefab, _gridContainer);
            newButton.SetStarProgression(tileState.EarnedStars);
            // A VIP tile is locked only when the player has no subscription.
            bool vipLock = tileData.IsVIP && !GameManager.instance.IsVIPSubscribed;
            bool energyLock = tileState.IsBoughtByEnergy;
            var energyPrice = tileData.EnergyCost;
            newButton.Create(TileImageProvider.instance.GetTileImage(currentMap.Name, coords), coords ,vipLock, energyLock, energyPrice);
            newButton.LevelSelected += OnLevelClicked;

            // order starts at 1, so the first two buttons in sorted order stay unfaded.
            if (isTutorial && order > 2)
            {
                newButton.SetTutorialFade();
            }

            order++;
            
            yield return new WaitForSecondsRealtime(0.03f);
        }
    }

    private void OnLevelClicked(Vector2Int coords)
    {
        GameResourcesController.instance.TryGoToTile(coords, false);
    }

    private class TileCompareKey
    {
        public TileMapData Data;
        public Vector2Int Coords;
        public string MapId;
    }
    
    private class TileComparer : IComparer<TileCompareKey>
    {
        public int Compare(TileCompareKey t1, TileCompareKey t2)
        {
            // Tile state is looked up from the game model on each comparison, not once per tile.
            var state1 = GameLogic.instance.GameModel.GetTileState(t1.MapId,t1.Coords);
            var state2 = GameLogic.instance.GameModel.GetTileState(t2.MapId,t2.Coords);
            
            // Only the sign matters to OrderBy, so -2 and 2 act like -1 and 1. More earned stars
            // sorts first, and ties fall back to ascending Order.
            if (state1.EarnedStars > state2.EarnedStars)
                return -2;
            if (state1.EarnedStars < state2.EarnedStars)
                return 2;

            if (t1.Data.Order == t2.Data.Order)
            {
                return 0;
            }

            if (t1.Data.Order > t2.Data.Order)
            {
                return 1;
            }

            return -1;
        }
    }
}
