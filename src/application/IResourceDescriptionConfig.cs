/*
 * Config lookup that returns a ResourceDescriptionConfigEntry for a given Resource.Type.
 */
namespace fenlevio.application
{
    public interface IResourceDescriptionConfig : IInjectable
    {
        ResourceDescriptionConfigEntry GetDescriptionForType(Resource.Type type);
    }
}
