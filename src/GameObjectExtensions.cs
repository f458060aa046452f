using RSG;
using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// Goes through child hieararchy to set child objects layer as well
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="layer"></param>
    public static void SetLayerRecursively(this GameObject gameObject, int layer)
    {
        if (gameObject == null) return;

        //change game object layer
        gameObject.layer = layer;

        //get direct child count
        int childCount = gameObject.transform.childCount;
        for (int iterator = 0; iterator < childCount; iterator++)
        {
            //recursively change child layers
            SetLayerRecursively(gameObject.transform.GetChild(iterator).gameObject, layer);
        }
    }

    public static IPromise WaitForGameObjectActive(this GameObject gameObject, float timeout = 5f, bool printLogOnReject = true)
    {
        // The check stays false while the object is destroyed, so a destroyed object waits until
        // the timeout.
        return Assets.Scripts.Utils.PromiseUtils.WaitForCondition(() => gameObject && gameObject.activeInHierarchy, timeout, printLogOnReject);
    }

    public static bool IsNullOrDestroyed(this GameObject gameObject)
    {
        return !gameObject || gameObject == null;
    }
}
