/*
 * Data side of culling, holding a PhysicsCullingInfo that can be read and replaced.
 */
namespace fenlevio.gameplay
{
    public interface ICullableData
    {
        PhysicsCullingInfo PhysicsCullingInfo { get; set; }
    }
}
