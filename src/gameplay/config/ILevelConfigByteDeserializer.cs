/*
 * Contract for reading a level config from bytes: count or deserialize elements of a BaseIdConfig
 * type, check for certain features, enable mirroring and read the level properties.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay.config
{
    public interface ILevelConfigByteDeserializer
    {
        int CountElementsOfType<T>() where T : BaseIdConfig;
		bool HasReactiveBouncers ();
		bool HasHelicopters ();
		IEnumerable<T> DeserializeElements<T> () where T : BaseIdConfig, new ();
        void EnableMirroring ();
        LevelConfigProperties GetLevelConfigProperties();
        bool IsSegmentedLevel();
    }
}
