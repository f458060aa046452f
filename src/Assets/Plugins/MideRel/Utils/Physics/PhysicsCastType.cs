/*
 * Names four cast shapes: box, cone, sphere and capsule.
 */
namespace Assets.Plugins.MideRel.Utils.Physics
{
    public enum PhysicsCastType
    {
        Box,
        Cone,
        Sphere,
        Capsule
    }
}
