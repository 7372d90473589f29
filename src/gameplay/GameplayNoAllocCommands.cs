/*
 * Creates and holds one instance of each gameplay command type, so callers reach a command through
 * a property instead of building one per use. Init walks every public instance property by
 * reflection. For each one it builds an object of the property's declared type with its
 * parameterless constructor, runs that object through the injector, and only then stores it
 * through the property's setter, private or public. Nothing is filled until Init runs, so every
 * property reads null before that call, and each later Init call replaces all instances with new
 * ones.
 */
using System;
using System.Reflection;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    /// <summary>
    /// Init finds its members by reflection alone, so adding a public instance property is enough
    /// to have it created and injected. Such a property's type must be concrete with a public
    /// parameterless constructor, and the property must have a setter. Each property holds one
    /// shared instance, so any state a command keeps between calls is seen by every caller.
    /// </summary>
    public class GameplayNoAllocCommands : IInjectable
    {
        public BeginGameplayStateChangeCommand BeginGameplayStateChangeCommand { get; private set; }
        public EndGameplayStateChangeCommand EndGameplayStateChangeCommand { get; private set; }

        public ExplodeGridNodesCommand ExplodeGridNodesCommand { get; private set; }

        public PlayDelayedExplosionAndSpawnShardsCommand PlayDelayedExplosionAndSpawnShardsCommand { get; private set; }

        public StartBubbleCollectionCommand StartBubbleCollectionCommand { get; private set; }

        public StartShardCollectionCommand StartShardCollectionCommand { get; private set; }

        public RemoveGridNodesCommand RemoveGridNodesCommand { get; private set; }

        public DropGridNodesCommand DropGridNodesCommand { get; private set; }
        public CollectObjectiveCollectiblesCommand CollectObjectiveCollectiblesCommand { get; private set; }

        public FireHitsGridNodeCommand FireHitsGridNodeCommand { get; private set; }

        public ConfigurePhysicsCullingDataCommand ConfigurePhysicsCullingDataCommand { get; private set; }

        public RemovePhysicsCullingDataCommand RemovePhysicsCullingDataCommand { get; private set; }

        public UpdateScoreCommand UpdateScoreCommand { get; private set; }

        public DestroyConnectedLiftingBalloonsCommand DestroyConnectedLiftingBalloonsCommand { get; private set; }

        public DropUnhingedGridNodesCommand DropUnhingedGridNodesCommand { get; private set; }

        public SpawnShardsCommand SpawnShardsCommand { get; private set; }

        public AddPauseStateCommand AddPauseStateCommand { get; private set; }
        public RemovePauseStateCommand RemovePauseStateCommand { get; private set; }

        public ActivatePowerUpsCommand ActivatePowerUpsCommand { get; private set; }

        public AttachBubbleToGridIfFallingCommand AttachBubbleToGridIfFallingCommand { get; private set; }

        public ReduceShotBubbleCollisionsCounterCommand ReduceShotBubbleCollisionsCounterCommand { get; private set; }
        public ReduceShotBubbleHealthCommand ReduceShotBubbleHealthCommand { get; private set; }

        public ResolveJumpingBombOnBubbleCollisionCommand ResolveJumpingBombOnBubbleCollisionCommand { get; private set; }
        public ResolveJumpingBombOnGenericCollisionCommand ResolveJumpingBombOnGenericCollisionCommand { get; private set; }

        public SnapAfterPreCollisionCommand SnapAfterPreCollisionCommand { get; private set; }

        public SnapGridNodeCommand SnapGridNodeCommand { get; private set; }

        public ResolveGridExplosionCommand ResolveGridExplosionCommand { get; private set; }

        public RemoveIntersectingSingleGridNodesCommand RemoveIntersectingSingleGridNodesCommand { get; private set; }

        public SnapStickyBubbleCommand SnapStickyBubbleCommand { get; private set; }

        public ResolveShelledBubbleCollisionCommand ResolveShelledBubbleCollisionCommand { get; private set; }

        public RemoveShelledBubbleCommand RemoveShelledBubbleCommand { get; private set; }
        public ResolveShelledBubblesAroundShotNodeCommand ResolveShelledBubblesAroundShotNodeCommand { get; private set; }

        public ShootBubbleCommand ShootBubbleCommand { get; private set; }

        public UpdateScoreOnShotCommand UpdateScoreOnShotCommand { get; private set; }
        public IncrementScoreComboCommand IncrementScoreComboCommand { get; private set; }
        public IncrementComboCountEffectCommand IncrementComboCountEffectCommand { get; private set; }
        public ShowGoodShotOrScoreEffectCommand ShowGoodShotOrScoreEffectCommand { get; private set; }

        public LoadCannonCommand LoadCannonCommand { get; private set; }
        public SwapCannonBubblesCommand SwapCannonBubblesCommand { get; private set; }
        public TryMakeCannonBubblesUsefulCommand TryMakeCannonBubblesUsefulCommand { get; private set; }
        public CalculateNextCannonBubbleColorCommand CalculateNextCannonBubbleColorCommand { get; private set; }
        public EnqueueExtraShotCommand EnqueueExtraShotCommand { get; private set; }

        public DestroyLiftingBalloonCommand DestroyLiftingBalloonCommand { get; private set; }

        public DestroyHingesCommand DestroyHingesCommand { get; private set; }

        public DestroyTurbinesCommand DestroyTurbinesCommand { get; private set; }

        public UnclogTurbineCommand UnclogTurbineCommand { get; private set; }

        public CreateConnectionsCommand CreateConnectionsCommand { get; private set; }

        /// <summary>
        /// Types from the application namespace are created and injected the same way as gameplay
        /// types, because reflection only looks at the declared property type.
        /// </summary>
        public application.PlaySoundCommand PlaySoundCommand { get; private set; }
        public application.StopSoundCommand StopSoundCommand { get; private set; }
        /// <summary>
        /// PlayGridNodesExplosionSound lacks the Command suffix but is built like the rest, since
        /// discovery goes by public property and not by type name.
        /// </summary>
        public PlayGridNodesExplosionSound PlayGridNodesExplosionSound { get; private set; }
        public PlayGameplayBackgroundMusicCommand PlayGameplayBackgroundMusicCommand { get; private set; }

        public UpdateGatheredResourcesCommand UpdateGatheredResourcesCommand { get; private set; }

        public CalculateGatheredResourcesCommand CalculateGatheredResourcesCommand { get; private set; }

        public UpdateObjectiveBalloonProgressCommand UpdateObjectiveBalloonProgressCommand { get; private set; }

        public UpdateObjectiveCommand UpdateObjectiveCommand { get; private set; }

        public UpdateObjectiveUICommand UpdateObjectiveUICommand { get; private set; }

        public ShotBubbleFinishedCommand ShotBubbleFinishedCommand { get; private set; }

        public UpdatePigeonHousePenaltyCommand UpdatePigeonHousePenaltyCommand { get; private set; }

        public ToggleIronMagnetsCommand ToggleIronMagnetsCommand { get; private set; }

        public BuildHingeForBubbleCommand BuildHingeForBubbleCommand { get; private set; }
        public BuildShellForBubbleCommand BuildShellForBubbleCommand { get; private set; }

        public BuildHingeForBouncerCommand BuildHingeForBouncerCommand { get; private set; }

        public SetBubbleOnFireCommand SetBubbleOnFireCommand { get; private set; }

        public FlammableHitByBubbleCommand FlammableHitByBubbleCommand { get; private set; }

        public LightUpFlammableCommand LightUpFlammableCommand { get; private set; }

        public FlammableHitByFireCommand FlammableHitByFireCommand { get; private set; }

        public FireLogicTriggerBlocksCommand FireLogicTriggerBlocksCommand { get; private set; }

        public DisableLogicCommand DisableLogicCommand { get; private set; }

        public ShowTutorialCommand ShowTutorialCommand { get; private set; }
        public CheckForTutorialAfterShot CheckForTutorialAfterShot { get; private set; }

        public GridNodeEnteredScreenCommand GridNodeEnteredScreenCommand { get; private set; }
        public GridNodeLeftScreenCommand GridNodeLeftScreenCommand { get; private set; }

        public EvaluateRoomCompletionCommand EvaluateRoomCompletionCommand { get; private set; }
        /// <summary>
        /// The property name and its type differ. Init creates the declared type,
        /// ExplodeAllThingsBelowHeightForPigeonHouseCommand, whatever the property is called.
        /// </summary>
        public ExplodeAllThingsBelowHeightForPigeonHouseCommand ExplodeAllThingsBelowHeightCommand { get; private set; }

        public SetScrollBlockingLitFireCommand SetScrollBlockingLitFireCommand { get; private set; }

        public DestroyRopeCommand DestroyRopeCommand { get; private set; }
        public DestroySpringCommand DestroySpringCommand { get; private set; }

        public ActivateJumpingBombOnBubbleHitCommand ActivateJumpingBombOnBubbleHitCommand { get; private set; }
        public ActivateJumpingBombOnColliderHitCommand ActivateJumpingBombOnColliderHitCommand { get; private set; }

        public ExpirePowerUpsCommand ExpirePowerUpsCommand { get; private set; }

        public TrackStartRoundCommand TrackStartRoundCommand { get; private set; }
        public TrackUseBoostCommand TrackUseBoostCommand { get; private set; }
        public TrackEndRoundCommand TrackEndRoundCommand { get; private set; }

        /// <summary>
        /// Init instantiates UnlockFireballAchievementsCommand, the declared type, regardless of
        /// the singular property name.
        /// </summary>
        public UnlockFireballAchievementsCommand UnlockFireballAchievementCommand { get; private set; }

        public SpawnPowerUpOnBubbleCommand SpawnPowerUpOnBubbleCommand { get; private set; }

        /// <summary>
        /// Unlike the others, this setter is public, so outside code can replace the instance after
        /// Init. GetSetMethod with nonPublic true returns it all the same.
        /// </summary>
        public GrowFireObjectiveFlammablesCommand GrowFireObjectiveFlammablesCommand { get; set; }

        public DisableScrollingEngineOnVictoryCommand DisableScrollingEngineOnVictoryCommand { get; private set; }

        public SwitchSwitchingHingeCommand SwitchSwitchingHingeCommand { get; private set; }
        public DestroySwitchingHingesCommand DestroySwitchingHingesCommand { get; private set; }

        public CollectForAndTrySpawningCompanionPowerUpsCommand CollectForAndTrySpawningCompanionPowerUpsCommand { get; private set; }
        public TrySpawningCompanionPowerUpsCommand TrySpawningCompanionPowerUpsCommand { get; private set; }
        public SpawnPowerUpOfTypeCommand SpawnPowerUpOfTypeCommand { get; private set; }

        public SwitchGolemBubblesCommand SwitchGolemBubblesCommand { get; private set; }
        public DestroyGolemBubbleCommand DestroyGolemBubbleCommand { get; private set; }

        public AdvanceArrowPowerUpsRotationCommand AdvanceArrowPowerUpsRotationCommand { get; private set; }

        public TickColorSequencersCommand TickColorSequencersCommand { get; private set; }

        public application.RecordEndOfRoundCommand RecordEndOfRoundCommand { get; private set; }

        public UseTimedRewardCommand UseTimedRewardCommand { get; private set; }

        public ActivateNextGeyserCommand ActivateNextGeyserCommand { get; private set; }

        public RotateHingesCommand RotateHingesCommand { get; private set; }
        public DestroyRotatingHingesCommand DestroyRotatingHingesCommand { get; private set; }
        /// <summary>
        /// The type is ResolveSpikyBubbleExplosionCommand though the property is named for
        /// collision, and the declared type is what gets built.
        /// </summary>
        public ResolveSpikyBubbleExplosionCommand ResolveSpikyBubbleCollisionCommand { get; private set; }
        public ToggleSpikyBubblesCommand ToggleSpikyBubblesCommand { get; private set; }

        /// <summary>
        /// Must run before any property is read. Each new command receives its dependencies from
        /// the injector passed in here. If any constructor or injection throws, the loop stops, and
        /// the properties not yet reached keep their previous values.
        /// </summary>
        public void Init(Injector injector)
        {
            // GetType returns the runtime type, so public instance properties declared on a
            // derived class are filled too. Reflection does not promise any property order, so no
            // command may rely on another being created or injected first.
            PropertyInfo[] properties = this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (var property in properties)
            {
                // CreateInstance throws for a type without a public parameterless constructor, or
                // for an abstract or interface type, which would halt Init at that property.
                object newObject = Activator.CreateInstance(property.PropertyType);
                // Injection runs before assignment, so the property never exposes a command whose
                // injected fields are still unset.
                injector.Inject(newObject);

                // nonPublic true is needed because nearly all setters here are private. A property
                // with no setter would give null here and throw a NullReferenceException.
                property.GetSetMethod(nonPublic: true).Invoke(this, new object[] { newObject });
            }
        }
    }
}
