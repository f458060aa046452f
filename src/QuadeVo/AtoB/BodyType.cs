/*
 * Names the two body types: coins or gems.
 */
namespace QuadeVo.AtoB
{
    public enum BodyType
    {
        Coins,
        Gems,
    }
}
