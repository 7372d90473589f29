/*
 * Serializable pair of a user id and the time until which that user counts as blocked in a life
 * request block list.
 */
using System;

namespace fenlevio.application
{
    [Serializable]
    public class LifeRequestReceiverBlock
    {
        public string userId;
        public DateTime blockedUntil;

        public LifeRequestReceiverBlock()
        {
        }

        public LifeRequestReceiverBlock(string userId, DateTime blockedUntil)
        {
            this.userId = userId;
            this.blockedUntil = blockedUntil;
        }
    }
}
