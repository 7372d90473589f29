/// <summary>
/// One reward entry of a gift link, made of a type name and an amount.
/// </summary>
public class GiftLinkReward
{
    public enum Type
    {
        UnlimitedLives       = 0,
        Lives                = 1,
        Coins                = 2,
        Fireballs            = 3,
        RemoveHinge          = 4,
        BombRush             = 5,
        CommonResources      = 6,
        RareResources        = 7,
        EpicResources        = 8,
        SpinTickets          = 9,
        CoinWheelSpinTickets = 10,
        QuestCollectibles    = 11,
        CollectableCommon    = 12,
        CollectableRare      = 13,
        CollectableEpic      = 14,
        CollectableLegendary = 15
    }
   
   /// <summary>
   /// This is kept as a string and parsed into Type when the reward is applied. Entries that fail
   /// to parse are logged and skipped.
   /// </summary>
   public string type;
   public int amount;
}
