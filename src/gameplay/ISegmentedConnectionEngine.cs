/*
 * Generic contract for creating and destroying segmented connections. Its constraints bind the
 * behaviour type to MonoBehaviour, the config type to BaseTransformableConfig and the data type to
 * SegmentedConnectionData.
 */
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public interface ISegmentedConnectionEngine<TBehaviour, TConfig, TData> : IBaseEngine
        where TBehaviour : MonoBehaviour
        where TConfig : BaseTransformableConfig
        where TData : SegmentedConnectionData<TBehaviour, TData> {
		void CreateConnection (TConfig config, TData data);
		void DestroyConnection (TData data);
	}
}
