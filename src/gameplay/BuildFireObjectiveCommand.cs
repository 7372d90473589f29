/*
 * Builds the fire objective from torch and room delimiter configs. Each torch becomes flammable
 * data, recorded in the caller's map by torch id, and each delimiter becomes delimiter data that
 * starts closed. The delimiters then split the flammables by height into rooms, which are queued
 * in the fire objective model. Only after that are the flammables and delimiters created in the
 * fire objective engine, and the scroll-blocking command runs last.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildFireObjectiveCommand : BaseCommand
    {
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected FireObjectiveModel _fireObjectiveModel;
        [Inject] protected GameplayEngines _gameplayEngines;

        public void Execute(IEnumerable<TorchConfig> torchConfigs, 
            IEnumerable<TorchRoomDelimiterConfig> torchRoomDelimiterConfigs, 
            ref Dictionary<int, FireObjectiveFlammableData> createdObjectiveFlammable)
        {
            var flammableCreateList = new List<FireObjectiveEngine.CreateFlammableVO>();
            var delimiterCreateList = new List<FireObjectiveEngine.CreateDelimiterVO>();
            foreach (var torchConfig in torchConfigs)
            {
                var data = new FireObjectiveFlammableData
                {
                    isLit = torchConfig.isLit
                };
                // The id key is what lit-fire logic blocks later resolve against. A repeated id
                // overwrites the map entry, but both flammables are still created.
                createdObjectiveFlammable[torchConfig.id] = data;
                flammableCreateList.Add(new FireObjectiveEngine.CreateFlammableVO()
                {
                    data = data,
                    position = torchConfig.transform.pos
                });
            }
            
            foreach (var torchRoomDelimiterConfig in torchRoomDelimiterConfigs)
            {
                var data = new FireObjectiveDelimiterData
                {
                    isOpen = false,
                    yPosition = torchRoomDelimiterConfig.transform.pos.y,
                };
                delimiterCreateList.Add(new FireObjectiveEngine.CreateDelimiterVO
                {
                    data = data,
                    position = torchRoomDelimiterConfig.transform.pos
                });
            }

            // Rooms are created from bottom to top, one per delimiter
            for (var index = 0; index < delimiterCreateList.Count; index++)
            {
                // Each room takes its lower bound from the previous delimiter in list order, not
                // from a sort. The bottom-to-top layout therefore holds only when delimiter
                // configs arrive in ascending y order.
                var fireObjectiveRoom = new FireObjectiveRoom();
                fireObjectiveRoom.delimiter = delimiterCreateList[index].data;
                
                //Find all Flammables that belong to this room
                var lowestDelimiterYPosition = index == 0 ? float.MinValue : delimiterCreateList[index -1].position.y;
                // With delimiters at y 10 and 20, room 0 takes flammables with y <= 10 and room 1
                // takes those with 10 < y <= 20. A flammable exactly at 10 goes to room 0.
                // Flammables above the last delimiter join no room, and with no delimiters no room
                // is queued.
                var highestDelimiterYPosition = delimiterCreateList[index].position.y;

                for (var flammableIndex = 0; flammableIndex < flammableCreateList.Count; flammableIndex++)
                {
                    var createFlammableVO = flammableCreateList[flammableIndex];
                    var flammableIsInThisRoom = lowestDelimiterYPosition < createFlammableVO.position.y && createFlammableVO.position.y <= highestDelimiterYPosition;
                    if (flammableIsInThisRoom)
                    {
                        fireObjectiveRoom.flammables.Add(createFlammableVO.data);
                    }
                }

                // Queue order follows delimiter order, so with ascending delimiters the bottom
                // room is dequeued first.
                _fireObjectiveModel.roomsQueue.Enqueue(fireObjectiveRoom);
            }
          
            _gameplayEngines.fireObjectiveEngine.CreateFlammables(flammableCreateList);
            _gameplayEngines.fireObjectiveEngine.CreateDelimiters(delimiterCreateList);
            _gameplayNoAllocCommands.SetScrollBlockingLitFireCommand.Execute();
        }
    }
}
