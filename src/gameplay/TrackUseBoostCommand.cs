/*
 * Sends a boost-use tracking event that describes the round at the moment a boost is used. It
 * covers the level path and round parameters, shot counts, objective progress, companion type,
 * scroll completion and the remaining boost inventory. Nothing is sent when round tracking is
 * suppressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TrackUseBoostCommand : BaseNoAllocCommand
    {
        [Inject] protected LevelModel                   _levelModel;
        [Inject] protected CannonModel                  _cannonModel;
        [Inject] protected ObjectivesModel              _objectivesModel;
        [Inject] protected CompanionModel               _companionModel;
        [Inject] protected UserDataModel                _userDataModel;
        [Inject] protected ILevelScrollEngine           _levelScrollEngine;
        [Inject] protected ITrackingService             _trackingService;

        public void Execute(BoostType boostType)
        {
            if (_levelModel.gameplayParameters.suppressRoundTracking) { return; }

            var parameters = new Dictionary<string, object>(StringComparer.Ordinal);

            var levelPath = _levelModel.gameplayParameters.tierPath;
            // The level path and the round tracker add their own keys first; the assignments below
            // overwrite any keys with the same name.
            levelPath.AddParametersToTrackingCall(parameters);
            _trackingService.AddParametersToRoundTracker(parameters);
            parameters["mmove"] = _cannonModel.numberOfShotsFromLevelConfig;
            parameters["move"] = _cannonModel.shotsFired;
            parameters["mvsleft"] = _cannonModel.shotsLeft;
            parameters["mvs_xtra"] = _cannonModel.extraShotsBought;
            // Enum values are sent as their integer values.
            parameters["obj_t"] = (int) _objectivesModel.objectiveType;
            parameters["mobj"] = _objectivesModel.goal;
            parameters["obj"]= _objectivesModel.progress;
            parameters["comp_t"] = (int) _companionModel.powerUpType;
            // Scroll completion tells how far through the level the player was when the boost was
            // used.
            parameters["s_y"] = _levelScrollEngine.GetLevelCompletionPercent();
            parameters["boost_type"] =(int) boostType;
            // The inventory amount is read at call time, so whether it counts this use depends on
            // whether the caller has already deducted it.
            parameters["boosts_left"] = _userDataModel.GetInventory().GetBoostAmount(boostType);

            _trackingService.TrackUseBoost(parameters);
        }
    }
}
