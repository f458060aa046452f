namespace Assets.Scripts.Utils.ObjectPool
{
    /// <summary>
    /// An object a pool creates; it is told its owner pool so it can recycle itself into it.
    /// </summary>
    public interface IPoolableObject<TObjectType> where TObjectType : UnityEngine.Behaviour, IPoolableObject<TObjectType>
    {
        void Created(ObjectPool<TObjectType> pool);
    }
}
