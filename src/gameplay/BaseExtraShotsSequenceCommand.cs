/*
 * Abstract async command base that records whether an extra-shots package was supplied and which
 * one, plus a flag subclasses can set to ask for a restart after an objective completes.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public abstract class BaseExtraShotsSequenceCommand : AsyncCommand
    {
        public bool HasExtraShots { get; private set; }
        public ExtraShotsPackageConfig ExtraShotsPackage { get; private set; }
        public bool ShouldRestartDueToObjectiveComplete { get; protected set; }

        protected BaseExtraShotsSequenceCommand()
        {

        }

        /// <summary>
        /// Once this runs, HasExtraShots stays true, since nothing here resets it.
        /// </summary>
        protected void SetExtraShotsPackage(ExtraShotsPackageConfig package)
        {
            HasExtraShots = true;
            ExtraShotsPackage = package;
        }
    }
}
