/*
 * Asset listing collectible balls, each with a requirement, rarity weight, world index, sprites
 * and model prefab, exposed through a read-only view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "New balls data")]
public class BallsData : ScriptableObject
{
    [SerializeField] private List<CollectibleBallData> _ballsData;
    public IReadOnlyCollection<CollectibleBallData> Balls
        {
            get
            {
                // Builds the wrapper on first access and reuses it. It wraps the list rather than
                // copying it, so later list changes show through, and a null list makes the
                // ReadOnlyCollection constructor throw.
                if (_readOnlyBallsData == null)
                {
                    _readOnlyBallsData = new System.Collections.ObjectModel.ReadOnlyCollection<CollectibleBallData>(_ballsData);
               }
                return _readOnlyBallsData;
            }
        }
    private IReadOnlyCollection<CollectibleBallData> _readOnlyBallsData;

}

[Serializable]
public class CollectibleBallData 
{
    public string ID;
    public int Requirement;
    public int RarityWeight;
    public int WorldIndex;
    public Sprite CharacterThumbnail;
    public Sprite CollectibleThumbnail;
    public Sprite WorldThumbnailAvailable;
    public Sprite WorldThumbnailUnavailable;
    public GameObject ModelPrefab;
}
