/*
 * Contract for showing a tap target and hiding it again, where hiding is told whether that target
 * was the selected one.
 */
using fenlevio.application;
using fenlevio.gameplay;
using fenlevio.gameplay.config;
using fenlevio.foundation;
using Alsanor.Signals;
using UnityEngine;

namespace fenlevio.gameplay
{
    public interface ITapTargetOverlayEngine : IBaseEngine
    {
        void ShowTapTarget(TapTargetData targetData);
        void HideTapTarget(TapTargetData targetData, bool isSelectedTarget);
    }
}
