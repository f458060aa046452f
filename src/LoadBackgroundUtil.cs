/*
 * Loads the background sprites for menu screens from a Resources folder, using fixed asset names.
 */
using UnityEngine;

public class LoadBackgroundUtil : MonoBehaviour
{
    private const string BackgroundsPath = "UI/Textures/Backgrounds/";

    /// <summary>
    /// Resources.Load returns null when no sprite exists at the path, so a missing or renamed asset
    /// reaches callers as null.
    /// </summary>
    public static Sprite LoadArmoryBackground()
    {
        return Resources.Load<Sprite>(BackgroundsPath + "Armory");
    }

    public static Sprite LoadMonstryBackground()
    {
        return Resources.Load<Sprite>(BackgroundsPath + "Monstery");
    }

    public static Sprite LoadArmySelectionBackground()
    {
        return Resources.Load<Sprite>(BackgroundsPath + "Selection Screen Army");
    }

    public static Sprite LoadMonsterSelectionBackground()
    {
        return Resources.Load<Sprite>(BackgroundsPath + "Selection Screen Monsters");
    }
}
