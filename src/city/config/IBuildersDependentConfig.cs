/*
 * Config for something that depends on builders: its node path, the builder locations and the
 * builder building type.
 */
using System.Collections.Generic;

namespace fenlevio.city.config
{
    public interface IBuildersDependentConfig
    {
        NodePath GetPath();

        List<BuilderLocation> GetBuilders();
        
        BuildingType GetBuilderType();
    }
}
