/*
 * A gift link's id and the rewards it grants, mapped from the server's JSON.
 */
using System.Collections.Generic;

public class GiftLinkPayload
{
    public string id;
    public List<GiftLinkReward> rewardsList = new List<GiftLinkReward>();
}
