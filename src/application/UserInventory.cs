/*
 * Holds the player's inventory as one JSON-serializable object: coin and boost counts, a set of
 * nested per-feature models and the last recorded device, server and monotonic times. Readers
 * reach it through read-only interfaces returned by the getters, while the public fields and the
 * boost methods allow changes. It round-trips through versioned data: ToFormatVersionedData writes
 * the whole object as JSON tagged with format version 1, and FromFormatVersionedData validates the
 * envelope and rebuilds the object.
 */
using System;
using fenlevio.gameplay;
using Alsanor.LitJSON;

namespace fenlevio.application {
    [Serializable]
    public class UserInventory : IUserInventoryReadonly {
        /// <summary>
        /// Coins are read with GetCoins; the three boost counts are read and changed through the
        /// BoostType switches below.
        /// </summary>
        public int coins;
        public int removeHingeBoostAmount;
        public int fireballBoostAmount;
        public int bombRushBoostAmount;

        /// <summary>
        /// Each nested model is created on construction, so a new inventory starts with every part
        /// non-null.
        /// </summary>
        public LivesModel livesModel = new LivesModel();
        public DailyChallengeModel dailyChallengeModel = new DailyChallengeModel();
        public AdWheelInventory adWheelInventory = new AdWheelInventory();
        public GameplayResultAdWheelInventory gameplayResultAdWheelInventory = new GameplayResultAdWheelInventory();
        public ChurnPredictionModel churnPredictionModel = new ChurnPredictionModel();
        public LifeRequestsInventory lifeRequestsInventory = new LifeRequestsInventory();
        public MissionsInventory missionsInventory = new MissionsInventory();
        public VideoAdsInventory videoAdsInventory = new VideoAdsInventory();
        public TimedRewardsInventory timedRewardsInventory = new TimedRewardsInventory();
        public DailyRewardsInventory dailyRewardsInventory = new DailyRewardsInventory();
        public CoinWheelInventory coinWheelInventory = new CoinWheelInventory();
        public ExtraShotsInventory extraShotsInventory = new ExtraShotsInventory();
        public IngameWheelInventory ingameWheelInventory = new IngameWheelInventory();

        /// <summary>
        /// These start at DateTime.MinValue until set and are serialized with the rest of the
        /// object.
        /// </summary>
        public DateTime lastDeviceUtcTime = DateTime.MinValue;
        public DateTime lastServerUtcTime = DateTime.MinValue;
        public DateTime lastMonotonicTime = DateTime.MinValue;

        /// <summary>
        /// Version written into every serialized copy; data carrying a higher version is rejected
        /// on load.
        /// </summary>
        private static class FormatVersion {
            public  const int NUMBER = 1;
        }

        public UserInventory() { }

        public int GetCoins() {
            return coins;
        }

        public ILivesModelReadonly GetLivesModel() {
            return livesModel;
        }

        public IDailyChallengeInventoryReadonly GetDailyChallengeInventory() {
            return dailyChallengeModel;
        }

        public IAdWheelInventoryReadonly GetAdWheelInventory() {
            return adWheelInventory;
        }

        public IGameplayResultAdWheelInventoryReadonly GetGameplayResultAdWheelInventory() {
            return gameplayResultAdWheelInventory;
        }

        public IChurnPredictionModelReadonly GetChurnPredictionModel() {
            return churnPredictionModel;
        }

        public ILifeRequestsInventoryReadonly GetLifeRequestsInventory() {
            return lifeRequestsInventory;
        }

        public IMissionsInventoryReadonly GetMissionsInventory() {
            return missionsInventory;
        }

        public IVideoAdsInventoryReadonly GetVideoAdsInventory() {
            return videoAdsInventory;
        }

        public ITimedRewardsInventoryReadonly GetTimedRewardsInventory() {
            return timedRewardsInventory;
        }

        public IDailyRewardsInventoryReadonly GetDailyRewardsInventory() {
            return dailyRewardsInventory;
        }

        public ICoinWheelInventoryReadonly GetCoinWheelInventory() {
            return coinWheelInventory;
        }

        public IWheelInventoryReadonly GetIngameWheelInventory() {
            return ingameWheelInventory;
        }

        public IExtraShotsInventoryReadonly GetExtraShotsInventory() {
            return extraShotsInventory;
        }

        /// <summary>
        /// Maps a boost type to its counter. None or any unlisted value logs an error and yields 0,
        /// so callers cannot tell an invalid type from an empty stock.
        /// </summary>
        public int GetBoostAmount(BoostType boostType) {
            int boostAmount = 0;
            switch (boostType) {
                case BoostType.RemoveHinge:
                    boostAmount = removeHingeBoostAmount;
                    break;
                case BoostType.Fireball:
                    boostAmount = fireballBoostAmount;
                    break;
                case BoostType.BombRush:
                    boostAmount = bombRushBoostAmount;
                    break;
                case BoostType.None:
                default:
                    SBDebug.LogError("Invalid boost type", boostType.ToString());
                    break;
            }
            return boostAmount;
        }

        /// <summary>
        /// Adds delta to the matching counter; negative deltas spend boosts and nothing here bounds
        /// the result, so a count of 2 with delta -3 becomes -1. None or an unlisted type logs an
        /// error and changes nothing.
        /// </summary>
        public void ChangeBoostAmount(BoostType boostType, int delta) {
            switch (boostType) {
                case BoostType.RemoveHinge:
                    removeHingeBoostAmount += delta;
                    break;
                case BoostType.Fireball:
                    fireballBoostAmount += delta;
                    break;
                case BoostType.BombRush:
                    bombRushBoostAmount += delta;
                    break;
                case BoostType.None:
                default:
                    SBDebug.LogError("Invalid boost type", boostType.ToString());
                    break;
            }
        }

        /// <summary>
        /// Serializes all public fields, nested models included, through LitJSON and tags the JSON
        /// with FormatVersion.NUMBER.
        /// </summary>
        public IFormatVersionedData ToFormatVersionedData() {
            return new FormatVersionedData(JsonMapper.ToJson(this), FormatVersion.NUMBER);
        }

        public DateTime GetLastDeviceUtcTime() {
            return lastDeviceUtcTime;
        }

        public DateTime GetLastServerUtcTime() {
            return lastServerUtcTime;
        }

        public DateTime GetLastMonotonicTime() {
            return lastMonotonicTime;
        }

        /// <summary>
        /// Throws UnityException on null input, null Data or a format version above 1, for example
        /// version 2 written by a newer build; versions up to 1 are mapped straight from the JSON
        /// without conversion.
        /// </summary>
        public static UserInventory FromFormatVersionedData(IFormatVersionedData sbsData) {
            if (sbsData == null) {
                throw new UnityEngine.UnityException("sbsData was null");
            }
            if (sbsData.Data == null) {
                throw new UnityEngine.UnityException("sbsData.Data was null");
            }
            if (sbsData.FormatVersion > FormatVersion.NUMBER) {
                throw new UnityEngine.UnityException("FormatVersion of foreign UserInventory was higher.");
            }

            //First version of UserInventory safe
            UserInventory inventory = JsonMapper.ToObject<UserInventory>(sbsData.Data);

            // A null mapper result becomes an exception rather than a return value, so callers
            // never receive a null inventory.
            if (inventory == null) {
                throw new UnityEngine.UnityException("Could not load user inventory");
            }
            return inventory;
        }
    }
}
