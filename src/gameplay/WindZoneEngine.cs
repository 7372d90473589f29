/*
 * Creates wind zones from a prefab, removes them once they sink below the level bottom, toggles
 * their render culling on camera updates, and plays a repeating wind sound while any zone is on
 * screen. Zones are kept in creation order and Update tests only the oldest, so at most one zone
 * starts its destruction per frame. Destroying a zone removes it from the on-screen list, which
 * retunes or stops the sound, then dispatches the destroyed signal, plays the drop animation,
 * deactivates it and detaches it from its data. SetLevelBottomTransform must be called before
 * Update runs with zones present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{

    /// <summary>
    /// Hex gameplay wind tunnel engine.
    /// Instantiates prefabs contains wind zone engine 
    /// </summary>
    public class WindZoneEngine : BaseHexGridEngine, IWindZoneEngine
    {
        #region Fields

        public WindZoneBehaviour windZonePrefab;

        private Transform _levelBottomTransform;
        
        /// <summary>
        /// Holds zones in creation order; a later zone is not tested for destruction until every
        /// zone before it has been removed.
        /// </summary>
        private readonly List<WindZoneBehaviour> _windZones = new List<WindZoneBehaviour>();
        /// <summary>
        /// Zones the sensor reported as on screen; only this list decides whether the sound plays
        /// and how loud.
        /// </summary>
        private readonly LinkedList<WindZoneBehaviour> _windZonesOnScreen = new LinkedList<WindZoneBehaviour>();
        private Coroutine _currentSoundRoutine = null;
        private float _currentSoundVolume = -1f;
        private float _currentSoundPitch = -1f;

        /// <summary>
        /// World-unit margin above the level bottom; a zone whose top edge falls below it is
        /// destroyed.
        /// </summary>
        private const float DESTRUCTION_THRESHOLD_OFFSET = 1.2f;
        #endregion

        public WindZoneEngine()
        {
            // Created in the constructor so the signal exists before the controller subscribes to
            // it.
            OnWindZoneDestroyedSignal = new Signal<WindZoneData>();
        }
        
        
        #region Public methods

        /// <summary>
        /// Create wind zone
        /// </summary>
        /// <param name="windZoneData">Data object</param>
        /// <param name="position">Gameplay position in portrait orientation </param>
        public void Create(WindZoneData windZoneData, Vector2 position, float yScale)
        {
            WindZoneBehaviour windZoneInstance = Instantiate(windZonePrefab);

            Transform zoneTransform = windZoneInstance.transform;
            zoneTransform.SetParent(transform);
            
            //x will be resetting after gameplay area size changes
            const float x = 5.5f;
            // Only Y comes from the given position; X is fixed at 5.5 in local space.
            zoneTransform.localPosition = new Vector2(x,position.y);

            windZoneInstance.Configure(windZoneData, yScale);
            AttachBehaviourToData(windZoneData, windZoneInstance);

            // Runs after Configure so the lower edge reflects the stretched collider; the data
            // must already hold a PhysicsCullingInfo.
            windZoneData.PhysicsCullingInfo.Configure(windZoneInstance, LowerEdgeOfWindZone(windZoneInstance));
            
            _windZones.Add(windZoneInstance);
        }

        public void SetLevelBottomTransform(Transform levelBottomTransform)
        {
            _levelBottomTransform = levelBottomTransform;
        }

        public void OnWindZoneEnteredScreen(WindZoneData windZoneData)
        {
            _windZonesOnScreen.AddLast(GetBehaviourFromData<WindZoneBehaviour>(windZoneData));
            UpdateWindZoneSound();
        }
        
        public void RegisterToGameplayCameraUpdate(IGameplayCameraEngine gameplayCameraEngine)
        {
            gameplayCameraEngine.GameplayerCameraUpdateSignal.AddListener(CameraUpdate);
        }
        
        #endregion

        #region IWindZoneEngine implementation

        public Signal<WindZoneData> OnWindZoneDestroyedSignal
        {
            get;
            private set;
        }

        #endregion

        #region Private methods

        private void Update()
        {
            if (_windZones.Count > 0)
            {
                WindZoneBehaviour windZone = _windZones[0];
                // With the level bottom at y = -10 the threshold is -8.8, so a zone goes once its
                // top edge drops below -8.8.
                float ThresholdWorldTopY = _levelBottomTransform.position.y + DESTRUCTION_THRESHOLD_OFFSET;
                if (UpperEdgeOfWindZone(windZone) < ThresholdWorldTopY)
                {
                    // Removed from the list right away so the next frame tests the next-oldest
                    // zone.
                    _windZones.Remove(windZone); 
                    Destroy(windZone.data);
                }
            }
        }

        private void CameraUpdate(CameraUpdateValues cameraUpdateValues)
        {
            for (int i = 0; i < _windZones.Count; i++)
            {
                WindZoneBehaviour windZone = _windZones[i];
                // True when the zone's lower edge is above the camera's top, so the zone lies
                // wholly above the screen, and that is when rendering is turned off.
                bool isInsideScreen = LowerEdgeOfWindZone(windZone) > cameraUpdateValues.screenTopY;
                windZone.SetRenderCulling(isInsideScreen);
            }
        }
        

        private void Destroy(WindZoneData windZoneData)
        {
            StartCoroutine(DestroyWindZoneRoutine(windZoneData));
        }

        private IEnumerator DestroyWindZoneRoutine(WindZoneData windZoneData)
        {
            WindZoneBehaviour behaviour = GetBehaviourFromData<WindZoneBehaviour>(windZoneData);
            // Leaving the on-screen list first retunes or stops the sound before the one-second
            // drop starts.
            RemoveFromOnScreenList(behaviour);
            OnWindZoneDestroyedSignal.Dispatch(windZoneData);
            yield return behaviour.PlayDestroyAnimation();
            behaviour.DeactivateGameObject();
            DetachDataBehaviour<WindZoneData, WindZoneBehaviour>(windZoneData);
        }

        private float UpperEdgeOfWindZone(WindZoneBehaviour windZone)
        {
            Vector3 position = windZone.transform.position;
            // Extents are half the collider's world size, so a zone centred at y = 3 with height 2
            // has its top at 4.
            return position.y + windZone.collider2DHere.bounds.extents.y;
        }

        private float LowerEdgeOfWindZone(WindZoneBehaviour windZone)
        {
            Vector3 position = windZone.transform.position;
            return position.y - windZone.collider2DHere.bounds.extents.y;
        }

        private void RemoveFromOnScreenList(WindZoneBehaviour windZoneBehaviour)
        {
            _windZonesOnScreen.Remove(windZoneBehaviour);
            UpdateWindZoneSound();
        }

        private void UpdateWindZoneSound()
        {
            int numberOfWindZonesOnScreen = _windZonesOnScreen.Count;
            
            if (numberOfWindZonesOnScreen > 0)
            {
                // The strongest on-screen zone alone sets the pitch and volume.
                float maxNormalizedForce = float.MinValue;
                foreach (var windZone in _windZonesOnScreen)
                {
                    float normalizedForce = windZone.GetNormalizedForce();
                    if (normalizedForce > maxNormalizedForce)
                    {
                        maxNormalizedForce = normalizedForce;
                    }
                }

                PlayWindZoneSound(maxNormalizedForce);
            }
            else
            {
                StopCurrentSound();
            }
        }

        private void PlayWindZoneSound(float normalizedForce)
        {
            // Normalized 0 gives volume 0.225 and pitch 0.85; normalized 1 gives 0.19 and 1.4; 0.5
            // gives 0.2075 and 1.125.
            _currentSoundVolume = 0.225f - (normalizedForce*0.035f);
            _currentSoundPitch =  0.85f + (normalizedForce*0.55f);
            
            // A running loop reads these fields on its next play, so a new value takes effect
            // without restarting the loop.
            if (_currentSoundRoutine == null)
            {
                _currentSoundRoutine = StartCoroutine(SoundLoopRoutine());
            }
        }

        private void StopCurrentSound()
        {
            if (_currentSoundRoutine != null)
            {
                StopCoroutine(_currentSoundRoutine);
                // Cleared so the next PlayWindZoneSound starts a fresh loop.
                _currentSoundRoutine = null;
            }
        }

        private IEnumerator SoundLoopRoutine()
        {
            while (true)
            {
                // Each play varies the current pitch by up to 0.05 either way.
                PlayingSoundHandle playingSoundHandle = AudioEngine.Instance.PlaySFX(Sounds.Gameplay.WIND_ZONE, false, 0,
                    _currentSoundPitch + Random.Range(-0.05f, 0.05f), _currentSoundVolume, false);
                
                yield return AudioEngine.Instance.WaitForSfxToFinish(playingSoundHandle);
                // Waits 2 to 3 seconds after each sound ends before the next one.
                yield return new WaitForSeconds(Random.Range(2f, 3f));
            }
        }

        #endregion
    }

}
