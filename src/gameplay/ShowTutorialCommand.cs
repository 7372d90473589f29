/*
 * Maps a tutorial name to the command that presents it and starts that command without waiting for
 * it. Popup tutorials mostly go through one popup command with a matching popup type. Boost
 * tutorials go through the unlock, purchase or unlimited-unlock commands keyed by boost type. The
 * aim-here and bubble-swap overlays use their own commands. The two light overlay variants run
 * only when the lightTutorials feature flag is on and are otherwise skipped without a log.
 */
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class ShowTutorialCommand : BaseNoAllocCommand
    {
        [Inject]
        protected CommandFactory _commandFactory;
        [Inject]
        protected FeatureFlags _featureFlags;

        public void Execute(TutorialName tutorialName)
        {
            // The breadcrumb is recorded before dispatch, so it appears even for None or an
            // unmapped name.
            SBDebug.AddBreadcrumb("Tutorial: " + tutorialName);
            // Each case starts an asynchronous command and discards its coroutine, so Execute
            // returns before any tutorial is actually on screen.
            switch (tutorialName)
            {
                case TutorialName.OverlayAimHere:
                    // False gives the full aim-here overlay. TutorialAimHereCommand still shows at
                    // most one aim-here dialog per model because it checks and sets its own
                    // activation flag.
                    _commandFactory.Get<TutorialAimHereCommand>().ExecuteAsync(false);
                    break;
                case TutorialName.LightOverlayAimHere:
                    // With the flag off, this case does nothing at all, unlike the default case,
                    // which logs an error.
                    if (_featureFlags.lightTutorials)
                    {
                        _commandFactory.Get<TutorialAimHereCommand>().ExecuteAsync(isLight: true);
                    }
                    break;
                case TutorialName.PopupMatchThree:
                    // Each PopupX name here passes the TutorialPopupType value with the same
                    // suffix, for example PopupMatchThree gives MatchThree.
                    _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.MatchThree);
                    break;
                case TutorialName.PopupBubbleBounce:
                    _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.BubbleBounce);
                    break;
                case TutorialName.PopupChainReaction:
                    _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.ChainReaction);
                    break;
                case TutorialName.PopupGoldenHinge:
                    _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.GoldenHinge);
                    break;
                case TutorialName.OverlayBubbleSwap:
                    // The full bubble swap command takes no light argument. The light variant
                    // below is a separate command whose IsLight answers true.
                    _commandFactory.Get<TutorialBubbleSwapCommand>().ExecuteAsync();
                    break;
                case TutorialName.LightOverlayBubbleSwap:
                    if (_featureFlags.lightTutorials)
                    {
                        _commandFactory.Get<LightTutorialBubbleSwapCommand>().ExecuteAsync();
                    }
                    break;
                case TutorialName.PopupCollectible:
                    _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.Collectible);
                    break;
                case TutorialName.PopupCompanion:
                    _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.Companion);
                    break;
                case TutorialName.PopupObjectiveBalloonBlock:
                    _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.ObjectiveBalloonBlock);
                    break;
                case TutorialName.PopupObjectiveBalloonBounce:
                    _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.ObjectiveBalloonBounce);
                    break;
                case TutorialName.PopupObjectiveFire:
                    _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.ObjectiveFire);
                    break;
                case TutorialName.PopupRemoveHingeBoost:
                    // The unlock command returns at once if the boost's feature is already
                    // unlocked in user progress.
                    _commandFactory.Get<TutorialBoostUnlockCommand>().ExecuteAsync(BoostType.RemoveHinge);
                    break;
                case TutorialName.PopupFireballBoost:
                    _commandFactory.Get<TutorialBoostUnlockCommand>().ExecuteAsync(BoostType.Fireball);
                    break;
                case TutorialName.PopupBombRushBoost:
                    _commandFactory.Get<TutorialBoostUnlockCommand>().ExecuteAsync(BoostType.BombRush);
                    break;
                case TutorialName.PopupHinge:
                    _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.Hinge);
                    break;
                case TutorialName.PopupPigeonHouseDestruction:
                    _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.PigeonHouseDestruction);
                    break;
                case TutorialName.PopupPigeonHouseHinge:
                    _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.PigeonHouseHinge);
                    break;
                case TutorialName.PopupPigeonHouseShell:
                    _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.PigeonHouseShell);
                    break;
                case TutorialName.PopupPixies:
                    _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.Pixies);
                    break;
                case TutorialName.PurchaseRemoveHingeBoost:
                    // The purchase command returns early once its tutorial is marked completed, so
                    // calling it again after completion shows nothing.
                    _commandFactory.Get<TutorialBoostPurchaseCommand>().ExecuteAsync(BoostType.RemoveHinge);
                    break;
                case TutorialName.PurchaseFireballBoost:
                    _commandFactory.Get<TutorialBoostPurchaseCommand>().ExecuteAsync(BoostType.Fireball);
                    break;
                case TutorialName.PurchaseBombRushBoost:
                    _commandFactory.Get<TutorialBoostPurchaseCommand>().ExecuteAsync(BoostType.BombRush);
                    break;
                case TutorialName.PopupUnlimitedRemoveHingeBoost:
                    // Only RemoveHinge, Fireball and BombRush have unlimited-unlock tutorial names
                    // in this switch.
                    _commandFactory.Get<TutorialUnlimitedBoostUnlockCommand>()
                        .ExecuteAsync(BoostType.RemoveHinge);
                    break;
                case TutorialName.PopupUnlimitedFireballBoost:
                    _commandFactory.Get<TutorialUnlimitedBoostUnlockCommand>()
                        .ExecuteAsync(BoostType.Fireball);
                    break;
                case TutorialName.PopupUnlimitedBombRushBoost:
                    _commandFactory.Get<TutorialUnlimitedBoostUnlockCommand>()
                        .ExecuteAsync(BoostType.BombRush);
                    break;
                // None is an explicit no-op so that it does not reach the error log below.
                case TutorialName.None:
                    break;
                default:
                    // Any other TutorialName value is logged as an error and otherwise ignored;
                    // nothing is thrown.
                    SBDebug.LogError("No command found for tutorial name", tutorialName.ToString());
                    break;
            }
        }
    }
}
