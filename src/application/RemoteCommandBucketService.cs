/*
 * Adapts the shared command list to the RemoteDataService base for the server bucket named
 * "Command". The overrides read, replace and convert CommandBucketModel.commands. The two merge
 * handlers combine local and server command lists with SbsCommands.Merge. Both merge handlers
 * check the server format version first. When the server copy is newer than supported, the
 * pending-data merge keeps local data, while the write merge returns the server data unchanged.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class RemoteCommandBucketService : RemoteDataService<SbsCommands>, IInjectable
    {
        [Inject]
        protected CommandBucketModel _commandBucketModel;

        protected override string SbsBucketName
        {
            get
            {
                return "Command";
            }
        }

        protected override bool HasLocalData()
        {
            return _commandBucketModel.commands != null;
        }

        protected override void SetLocalData(SbsCommands localData)
        {
            _commandBucketModel.commands = localData;
        }

        protected override IFormatVersionedData GetLocalData()
        {
            // Dereferences commands directly, so it needs HasLocalData to be true first.
            return _commandBucketModel.commands.ToFormatVersionedData();
        }

        protected override bool IsDataNewerThanSupported(IFormatVersionedData sbsData)
        {
            return SbsCommands.IsFormatVersionedDataNewerThanSupported(sbsData);
        }

        protected override SbsCommands DataFromFormatVersionedData(IFormatVersionedData sbsData)
        {
            return SbsCommands.FromFormatVersionedData(sbsData);
        }

        protected override IFormatVersionedData MergeLocalDataWithPendingServerData(IFormatVersionedData myData, IFormatVersionedData serverData)
        {
            // A server format this build cannot read is not parsed; the local data wins as is.
            if (IsDataNewerThanSupported(serverData)) return myData;

            SbsCommands myCommands = SbsCommands.FromFormatVersionedData(myData);
            SbsCommands serverCommands = SbsCommands.FromFormatVersionedData(serverData);
            SbsCommands merged = SbsCommands.Merge(myCommands, serverCommands);
            return merged.ToFormatVersionedData();
        }

        protected override IFormatVersionedData WriteDataMergeHandler(IFormatVersionedData myData, IFormatVersionedData serverData)
        {
            // On writes, an unreadable newer server copy is returned untouched rather than
            // overwritten.
            if (IsDataNewerThanSupported(serverData)) return serverData;

            SbsCommands myCommands = SbsCommands.FromFormatVersionedData(myData);
            SbsCommands serverCommands = SbsCommands.FromFormatVersionedData(serverData);
            SbsCommands merged = SbsCommands.Merge(myCommands, serverCommands);
            // Only the write path sets this base flag, and only after an actual merge.
            _doesServerHaveUnmergedData = true;
            return merged.ToFormatVersionedData();
        }
    }
}
