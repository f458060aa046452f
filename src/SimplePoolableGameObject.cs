using Assets.Scripts.Utils;

/// <summary>
/// A pooled object that has no state to reset.
/// </summary>
public class SimplePoolableGameObject : PoolableMonoBehaviour<SimplePoolableGameObject>
{
    protected override void ResetObject()
    {
    }
}
