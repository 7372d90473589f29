/*
 * Adds no fields to the base transformable config and overrides no serialization.
 */
using System;
using UnityEngine;

namespace fenlevio.gameplay.config
{
    [Serializable]
    public class ObjectiveBalloonConfig : BaseTransformableConfig
    {
        public ObjectiveBalloonConfig() { }
    }
}
