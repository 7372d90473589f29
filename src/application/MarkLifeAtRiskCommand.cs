/*
 * Sets the life-at-risk flag with the given time through an inventory transaction. If a life is
 * already at risk, it logs an error and still applies the transaction.
 */
using System;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class MarkLifeAtRiskCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        public void Execute(DateTime now)
        {
            if (this._userDataModel.GetInventory().GetLivesModel().IsAtRiskOfLosingLife())
            {
                SBDebug.LogError("Marking Life at risk when life already at risk.");
            }

            this._userDataModel.ModifyInventory(new SetLifeAtRiskTransaction(true, now));
        }
    }
}
