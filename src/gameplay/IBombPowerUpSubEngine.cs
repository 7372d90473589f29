/*
 * Bomb power-up visuals in two coroutine steps, pre-explosion and explosion, each taking the same
 * bomb data.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IBombPowerUpSubEngine : IBaseEngine, IInjectable
    {
        Coroutine PlayPreExplosion(BombPowerUpData bombPowerUpData);
        Coroutine PlayExplosion(BombPowerUpData bombPowerUpData);
    }
}
