using UnityEngine;
using System.Collections;
using Alsanor.Services;
using Alsanor.Services.KeyValueStore;
using Alsanor.Core.Exceptions;
using Alsanor.Core.Exceptions.Network;
using Alsanor.Core.Data;
using Alsanor.Coroutines;
using System;

namespace fenlevio.foundation
{
	/// <summary>
	/// RemoteDataService base class for classes that work with SBS data.
	/// 
	/// It implements a basic flow of tasks and different states:
	/// 
	/// 	Read:
	/// 		+ _doesServerHaveUnmergedData 
	/// 		  + using MarkDataAsUnfetched(), we can inform that we expect some data on the server
	/// 		  + using FetchIfServerHasUnmergedData(), we can initiate a read operation (only if no fetched pending data exists).
	/// 		+ current data operation
	/// 		  + using IsFetching(), we can check if there is currently a network request in progress
	/// 		+ new data received
	/// 		  + read data merge handler
	/// 		  + using SwitchToPendingData() we can merge the unmerged data, if we already have it
	///   
	///   write:
	///     + GetLocalData() for writing data. This should not make a read to the server or an update to the data.
	///     	It is important to keep this in mind if using this method for merging data.
	///     + write data merge handler
	///     + uses local data as parameter
	///     
	/// This class defines a simple interface for the data merging functionality:
	/// 
	/// 	read: If a merge handler gets overridden, it needs to follow the following interface:
	/// 	
	/// 		Handler(
	/// 			local_data, // local data
	/// 			server_data // data from server
	/// 		)
	/// 	
	///     	returns
	///     	
	///     		local_data // result of the merged data
	///     		
	///     write: If a write handler gets overridden, it needs to follow the following interface:
	/// 	
	/// 		Handler(
	/// 			local_data, // local data
	/// 			server_data // data from server
	/// 		)
	/// 	
	///     	returns
	///     	
	///     		merged_data 
	///
	/// </summary>
	/// <typeparam name="TData">The type of the underlying data.</typeparam>
	public abstract class RemoteDataService<TData> where TData : class, IConvertibleToFormatVersionedData
	{
		[Inject]
		protected ICoroutineRunner _coroutineRunner;
		
		/// <summary>
		/// Set once by Init; every server read and write uses this store, so Init must run before
		/// either.
		/// </summary>
		bool _isSetup = false;
		ISbsKeyValueStore _remoteStore;
		bool _isFetchingFromServer = false;
		bool _isWritingToServer = false;

		/// <summary>
		/// The full key also holds the concrete class name, so each subclass keeps its own pending
		/// slot in PlayerPrefs.
		/// </summary>
		const string FETCHED_PENDING_DATA_PREFIX = "FETCHED_PENDING_SERVER_DATA_"; // this is the prefix for a special case the data is fetched from server but  still waiting to be merged into the local data

		/// <summary>
		/// Set by MarkDataAsUnfetched and by every completed read; cleared only when a read is
		/// rejected or pending data is merged.
		/// </summary>
		protected bool _doesServerHaveUnmergedData = false; // this bool states when the data is definitely not up to date and waits to be updated when the next read operation is called
	
		/// <summary>
		/// Does the service have local data?
		/// </summary>
		/// <returns><c>true</c>, if the local data exists, <c>false</c> otherwise.</returns>
		protected abstract bool HasLocalData();

		/// <summary>
		/// Sets the local data.
		/// </summary>
		/// <param name="localData">Local data.</param>
		protected abstract void SetLocalData(TData localData);

		/// <summary>
		/// Gets the local data.
		/// </summary>
		/// <returns>The local data.</returns>
		protected abstract IFormatVersionedData GetLocalData();

		/// <summary>
		/// Gets the name of the Sbs bucket.
		/// </summary>
		/// <value>The name of the Sbs bucket.</value>
		protected abstract string SbsBucketName { get; }

		/// <summary>
		/// Sbs api returns the app version of the saved data. 
		/// To prevent errors caused by invalid/too new data in app older version, we check this.
		/// </summary>
		/// <returns><c>true</c>, if the data is newer than the current supported data, <c>false</c> otherwise.</returns>
		/// <param name="sbsData">Remote data.</param>
		protected abstract bool IsDataNewerThanSupported (IFormatVersionedData sbsData);

		protected abstract TData DataFromFormatVersionedData (IFormatVersionedData sbsData);

		protected abstract IFormatVersionedData MergeLocalDataWithPendingServerData(IFormatVersionedData myData, IFormatVersionedData serverData);

		protected abstract IFormatVersionedData WriteDataMergeHandler(IFormatVersionedData myData, IFormatVersionedData serverData);
	
		private string PlayerPrefsKeyForUnmergedServerData {
			// Uses the runtime type, so two subclasses of the same TData never share or overwrite
			// each other's pending data.
			get { return FETCHED_PENDING_DATA_PREFIX + this.GetType().ToString(); }
		}
		/// <summary>
		/// Gets the fetched server data if it exists. The unmerged and pending data is 
		/// the data that was already loaded from the server and is waiting for the merge.
		/// </summary>
		/// <returns>The fetched pending data.</returns>
		IFormatVersionedData GetFetchedPendingData ()
		{
			// A null default tells "never stored" apart from a stored value; a missing key yields
			// null and so no pending data.
			string serializedData = PlayerPrefs.GetString (PlayerPrefsKeyForUnmergedServerData, null);

			if (serializedData != null) {
				IFormatVersionedData data = FormatVersionedData.Deserialize (serializedData);

				// Stored data that no longer deserializes into TData is treated as absent, so a
				// fetch may run again and replace it.
				if (data != null && data.Data != null && CanDeserialize (data)) {
					return data;
				} 
			}
			return null;
		}

		/// <summary>
		/// Sets the fetched server data.
		/// </summary>
		/// <param name="value">Fetched sbs data</param>
		void SetFetchedPendingData (IFormatVersionedData value)
		{
			if (value == null) {
				PlayerPrefs.DeleteKey (PlayerPrefsKeyForUnmergedServerData);
			} else {
				string serializedData = FormatVersionedData.Serialize (value);
				PlayerPrefs.SetString (PlayerPrefsKeyForUnmergedServerData, serializedData);
			}
			// Saved at once so fetched but unmerged data survives the app being killed before the
			// merge.
			PlayerPrefs.Save ();
		}

		/// <summary>
		/// Initializes the remote store once.
		/// </summary>
		public void Init ()
		{
			if (_isSetup == false) {
				_remoteStore = SBS.KeyValueStore;
			
				_isSetup = true;
			}
		}

		/// <summary>
		/// Whether a network operation initiated by the data service is currently running.
		/// </summary>
		public bool IsFetching ()
		{
			return _isFetchingFromServer;
		}

		/// <summary>
		/// Sets the _doesServerHaveUnmergedData to true. To open the possibility of retrieving the data from the server using FetchIfServerHasUnmergedData().
		/// </summary>
		public void MarkDataAsUnfetched ()
		{
			_doesServerHaveUnmergedData = true;
		}

		/// <summary>
		/// Fetchs server data if the server has unmerged data.
		/// </summary>
		/// <returns>True if data was fetched, false in all other cases.</returns>
		public bool FetchIfServerHasUnmergedData ()
		{
			// Pending data already on the device blocks a new fetch; it must be merged first
			// through SwitchToPendingData. True means only that a read was requested, since
			// ReadDataFromServer may still return early.
			if (_doesServerHaveUnmergedData && GetFetchedPendingData () == null) {
				//nothing fetched yet
				ReadDataFromServer ();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads the data from server.
		/// 
		/// In case of a success it sets the fetched pending data, so it can be merged with another SwitchToPendingData.
		/// </summary>
		void ReadDataFromServer ()
		{
			if (!SbsService.IsAuthenticated ()) {
				return;
			}
			// Only one read runs at a time; a second call while one is in flight is dropped.
			if (_isFetchingFromServer) {
				return;
			}
			_isFetchingFromServer = true;
			_coroutineRunner.StartRoutine (ReadDataFromServerRoutine ());
		}

		/// <summary>
		/// Routine for reading the data from server.
		/// </summary>
		IEnumerator ReadDataFromServerRoutine ()
		{
			// Reads the whole bucket; pending data is stored only when it is valid for this app
			// version and for TData.
			yield return Coroutines.Catch (_remoteStore.ReadFromBucket (SbsBucketName, null, -1).ContinueWith (new Action<SbsReadResult> ((SbsReadResult sbsReadResult) => {
				// The flag is reset here on success and in the failure handler below.
				_isFetchingFromServer = false;
				SbsReadResult _readResult = sbsReadResult;
				// Set before validation so a valid result stays marked as unmerged until
				// SwitchToPendingData clears it.
				_doesServerHaveUnmergedData = true;
				FormatVersionedData data = new FormatVersionedData (_readResult.Data);
			
				if (data == null || IsDataNewerThanSupported (data) || !CanDeserialize (data)) {
					// invalidate the read
					// do NOT set pending data
					_doesServerHaveUnmergedData = false;
				} else {
					SetFetchedPendingData (data);
				}
			}
			)), new Action<Exception> ((Exception ex) => {
				_isFetchingFromServer = false;
				SBDebug.AddBreadcrumb ("Read promise failed");
				// Plain network failures are expected on mobile and are not logged as errors.
				if (ex != null && !(ex is SbsNetworkingRequestFailedException)) {
                    SBDebug.LogError(
                        ex, "Error in RemoteDataService ReadDataFromServerRoutine");
				}
			}));
		}

		bool CanDeserialize (IFormatVersionedData data)
		{
			bool returnValue = true;
			string dataForLog = string.Empty;
			if (data.Data != null) {
				// Logs at most the first five characters, for example "abcdefgh" becomes "abcde",
				// so payloads do not flood the log.
				int dataLength = Math.Min (data.Data.Length, 5);
				dataForLog = data.Data.Substring (0, dataLength);
			}
			try {
				// A null result and a thrown exception both count as data that cannot be read.
				TData dataTyped = DataFromFormatVersionedData (data);
				if (dataTyped == null) {
					returnValue = false;
					SBDebug.LogWarning ("Cannot deserialize (1) " + typeof(TData).Name, string.Empty + dataForLog);
				}
			} catch (Exception e) {
				returnValue = false;
				SBDebug.LogWarning ("Cannot deserialize (2) " + typeof(TData).Name, string.Empty + dataForLog + " - " + e.ToString ());
			}
			return returnValue;
		}

		/// <summary>
		/// Call SwitchToPendingData to merge the local data with the incoming server data if server data has been fetched before.
		/// </summary>
		/// <returns>Flag if Switch to Pending Data was successful (boolean)</returns>
		public bool SwitchToPendingData ()
		{
			IFormatVersionedData serverData = GetFetchedPendingData ();
			if (serverData != null) {
				// The merge result becomes the new local data, and pending data is cleared only
				// after SetLocalData, so a throw keeps it for a later retry.
				IFormatVersionedData localData = MergeLocalDataWithPendingServerData (GetLocalData (), serverData);
				TData mergedData = DataFromFormatVersionedData (localData);
				SetLocalData (mergedData);
				SetFetchedPendingData (null);
				_doesServerHaveUnmergedData = false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the data to server.
		/// </summary>
		public void WriteDataToServer ()
		{
			if (!SbsService.IsAuthenticated ()) {
				return;
			}

			// call is ignored if there is no real data. nobody writes empty data to save places.
			if (!HasLocalData ()) {
				return;
			}
			// Only one write runs at a time; extra calls while one is in flight are dropped and
			// not queued.
			if (_isWritingToServer) {
				return;
			}
			_isWritingToServer = true;
			_coroutineRunner.StartRoutine (WriteDataToServerRoutine ());
		}

		/// <summary>
		/// Routine for writing data to server
		/// </summary>
		IEnumerator WriteDataToServerRoutine ()
		{
			// Taken when the routine starts; changes made while the write is in flight go out only
			// with the next write.
			IFormatVersionedData sbsData = GetLocalData ();

			// The store calls SbsDataWriteDataMergeHandler with local and server data, and the
			// merged result is what gets stored.
			yield return Coroutines.Catch (_remoteStore.WriteJsonToBucket (
				               this.SbsBucketName,
				               sbsData.Data, sbsData.FormatVersion,
				               SbsDataWriteDataMergeHandler, null).ContinueWith (new Action<SbsWriteResult> ((SbsWriteResult writeResult) => {
				_isWritingToServer = false;
				// When the server is known to hold newer data, a read follows the write so the
				// device picks it up.
				if (_doesServerHaveUnmergedData) {
					// Restart routine for keeping data in sync
					ReadDataFromServer ();
				}
			}
			)), new Action<Exception> ((Exception ex) => {
				// Like a failed read, a failed write resets its flag, so the next
				// WriteDataToServer can retry.
				_isWritingToServer = false;
				SBDebug.AddBreadcrumb ("WriteDataToServer failed");
				if (ex != null && !(ex is SbsNetworkingRequestFailedException)) {
                    SbsInvalidSignatureException signatureException = ex as SbsInvalidSignatureException;
                    if (signatureException != null) {
                        SBDebug.LogError(signatureException,
                                         "Invalid signature exception in RemoteDataService during WriteDataToServerRoutine - filename: " +
                                         signatureException.fileName + " content: " + signatureException.content +
                                         " signature: " + signatureException.failedSignature);
                    }
                    else {
                        SBDebug.LogError(ex, "Error in RemoteDataService during WriteDataToServerRoutine");
                    }
				}
			}));
		}

		ISbsData SbsDataWriteDataMergeHandler (ISbsData myData, ISbsData serverData)
		{
			// Wraps the store's values for the subclass merge, then wraps the merged result back
			// for the store.
			IFormatVersionedData mergedData = WriteDataMergeHandler (new FormatVersionedData (myData), new FormatVersionedData (serverData));
			return new SbsRichData (mergedData.Data, mergedData.FormatVersion);
		}
	}
}
