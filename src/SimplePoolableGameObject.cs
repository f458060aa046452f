/*
 * A pooled object that needs no cleanup beyond deactivation when recycled.
 */
using Assets.Scripts.Utils;

public class SimplePoolableGameObject : PoolableMonoBehaviour<SimplePoolableGameObject>
{
    protected override void ResetObject()
    {
    }
}
