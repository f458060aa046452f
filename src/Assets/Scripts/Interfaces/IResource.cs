namespace Assets.Scripts.Interfaces
{
    /// <summary>
    /// A loadable resource keyed by its Type, as the resource managers index it.
    /// </summary>
    public interface IResource<T>
    {
        T Type { get; }
    }
}
