/*
 * Turns each rotating hinge config into runtime hinge data attached to an existing bubble grid
 * node, so the grid nodes must already be created and recorded in the reference map before Execute
 * runs. For every config it resolves the node through referenceId, signs the rotation step by
 * direction, and links hinge and bubble both ways. It then hands the hinge to physics culling
 * setup, the hinge model list and the hinge engine, in that order. A config with no reference, or
 * one pointing at a node without a bubble, throws and ends the loop, leaving hinges built so far
 * in place.
 */
namespace fenlevio.gameplay {
    using config;
    using System.Collections.Generic;
    using foundation;
    using UnityEngine;

    public class BuildRotatingHingesCommand : BaseCommand {
        [Inject] protected RotatingHingeModel _rotatingHingeModel;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected GameplayEngines _gameplayEngines;

        public void Execute(IEnumerable<RotatingHingeConfig> rotatingHingeConfigs, LevelElementsReferenceMapping referenceMap) {
            foreach (var config in rotatingHingeConfigs) {
                var bubbleReferenceID = config.referenceId;

                // A referenceId of -1 marks a config whose bubble was never assigned.
                if (bubbleReferenceID == -1) {
                    throw new UnityException("Bubble for rotating hinge is not set.");
                }

                var gridNodeData = referenceMap.createdGridNodes[bubbleReferenceID];

                if (gridNodeData.BubbleData == null) {
                    throw new UnityException("Rotating hinge is not set on a valid bubble grid node.");
                }

                // Clockwise becomes a negative step: Deg120 clockwise yields -120,
                // counter-clockwise yields +120.
                int rotationModifier = config.isRotatingClockwise ? -1 : 1;
                int degreesPerRotation = GetDegreeNumber(config.degreesPerRotation) * rotationModifier;

                var hingeData= new RotatingHingeData {
                    isGolden = config.isGolden,
                    degreesPerRotation = degreesPerRotation,
                    connectedBubble = gridNodeData.BubbleData
                };

                gridNodeData.BubbleData.rotatingHinge = hingeData;

                _gameplayNoAllocCommands.ConfigurePhysicsCullingDataCommand.Execute(hingeData);
                _rotatingHingeModel.rotatingHinges.Add(hingeData);
                _gameplayEngines.rotatingHingeEngine.Create(hingeData);
            }
        }

        /// <summary>
        /// An unrecognised enum value logs a warning and falls back to 90 degrees instead of
        /// throwing.
        /// </summary>
        private static int GetDegreeNumber(RotatingHingeConfig.DegreesPerRotation degrees) {
            switch (degrees) {
                case RotatingHingeConfig.DegreesPerRotation.Deg60:
                    return 60;
                case RotatingHingeConfig.DegreesPerRotation.Deg90:
                    return 90;
                case RotatingHingeConfig.DegreesPerRotation.Deg120:
                    return 120;
                default:
                    SBDebug.LogWarning("Unknown degrees per rotation for rotating hinge: " + degrees);
                    return 90;
            }
        }
    }
}
