using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Alsanor.Coroutines;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace fenlevio.application
{
	/// <summary>
	/// Serves the typed balancing configs (IConfig classes). Init reads the last fetched balancing
	/// JSON if one was saved, otherwise the bundled one (Resources/Config/balancing). FetchConfigs
	/// downloads a newer balancing in the background; it is saved and kept pending until
	/// SwitchToPendingConfigs makes it current, so configs never change under a running screen.
	/// The balancing JSON holds one object per config, named after its class, plus "abTestGroups".
	/// </summary>
	public class ConfigService : IInjectable
	{
		private const string BUNDLED_BALANCING_PATH = "Config/balancing";
		private const string FETCH_URL_PATH = "Config/ConfigServiceUrl";
		private const string FETCH_URL_ENVIRONMENT_VARIABLE = "GAME_CONFIG_URL";
		private const string FETCHED_BALANCING_FILE = "balancing.json";
		private const string LAST_SUCCESSFUL_FETCH_KEY = "CONFIG_SERVICE_LAST_SUCCESSFUL_FETCH";
		private const string AB_TEST_GROUPS_KEY = "abTestGroups";
		private const int FETCH_TIMEOUT_SECONDS = 15;

		private static readonly Type[] CONFIG_TYPES = FindConfigTypes();

		private Dictionary<Type, object> _configs;
		private string _abTestGroups = string.Empty;
		private PendingConfigsHolder _pendingConfigs;
		private bool _isFetching;

		public void Init()
		{
			string json = null;
			if (!DebugOptions.Instance.forceBundledConfigs)
			{
				json = ReadFetchedBalancing();
			}
			PendingConfigsHolder holder = json != null ? Parse(json) : null;
			if (holder == null)
			{
				holder = Parse(ReadBundledBalancing());
			}
			if (holder == null)
			{
				SBDebug.LogError("No usable balancing config; every config keeps its defaults");
				holder = new PendingConfigsHolder { configs = new Dictionary<Type, object>(), abTestGroups = string.Empty };
			}
			Apply(holder);
		}

		public bool IsSetup()
		{
			return _configs != null;
		}

		public T GetConfig<T>() where T : IConfig
		{
			if (_configs == null)
			{
				SBDebug.LogError("Config asked for before ConfigService.Init", typeof(T).Name);
				_configs = new Dictionary<Type, object>();
			}
			object config;
			if (!_configs.TryGetValue(typeof(T), out config))
			{
				config = Activator.CreateInstance<T>();
				_configs[typeof(T)] = config;
			}
			return (T)config;
		}

		public string GetAbTestGroups()
		{
			return _abTestGroups;
		}

		public bool IsFetching()
		{
			return _isFetching;
		}

		public void FetchConfigs()
		{
			if (_isFetching || DebugOptions.Instance.forceBundledConfigs)
			{
				return;
			}
			string url = GetFetchUrl();
			if (string.IsNullOrEmpty(url))
			{
				return;
			}
			_isFetching = true;
			Coroutines.Start(FetchRoutine(url));
		}

		/// <summary>
		/// Makes the last fetched configs current; nothing changes when no fetch finished since the
		/// last switch.
		/// </summary>
		public void SwitchToPendingConfigs()
		{
			if (_pendingConfigs == null)
			{
				return;
			}
			Apply(_pendingConfigs);
			_pendingConfigs = null;
		}

		public DateTime TimeOfLastSuccessfulFetch()
		{
			string stored = PlayerPrefs.GetString(LAST_SUCCESSFUL_FETCH_KEY, string.Empty);
			long ticks;
			if (long.TryParse(stored, out ticks))
			{
				return new DateTime(ticks, DateTimeKind.Utc);
			}
			return DateTime.MinValue;
		}

		/// <summary>
		/// Forgets when the last fetch succeeded, so the next launch waits for a fresh balancing.
		/// </summary>
		public static void ResetSuccessfulFetchTime()
		{
			PlayerPrefs.DeleteKey(LAST_SUCCESSFUL_FETCH_KEY);
			PlayerPrefs.Save();
		}

		private IEnumerator FetchRoutine(string url)
		{
			using (UnityWebRequest request = UnityWebRequest.Get(url))
			{
				request.timeout = FETCH_TIMEOUT_SECONDS;
				yield return request.SendWebRequest();

				if (request.isNetworkError || request.isHttpError)
				{
					SBDebug.LogWarning("Balancing fetch failed", request.error);
				}
				else
				{
					string json = request.downloadHandler.text;
					PendingConfigsHolder holder = Parse(json);
					if (holder != null)
					{
						WriteFetchedBalancing(json);
						PlayerPrefs.SetString(LAST_SUCCESSFUL_FETCH_KEY, DateTime.UtcNow.Ticks.ToString());
						PlayerPrefs.Save();
						_pendingConfigs = holder;
					}
				}
			}
			_isFetching = false;
		}

		private void Apply(PendingConfigsHolder holder)
		{
			_configs = holder.configs;
			_abTestGroups = holder.abTestGroups ?? string.Empty;
		}

		/// <summary>
		/// Builds one instance of every config class from its section; a section that is missing
		/// or does not fit gives the class's defaults. Null when the text is not a JSON object.
		/// </summary>
		private static PendingConfigsHolder Parse(string json)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			JObject root;
			try
			{
				root = JObject.Parse(json);
			}
			catch (Exception e)
			{
				SBDebug.LogError(e, "Balancing config is not a JSON object");
				return null;
			}

			PendingConfigsHolder holder = new PendingConfigsHolder();
			holder.configs = new Dictionary<Type, object>();
			JToken abTestGroups = root[AB_TEST_GROUPS_KEY];
			holder.abTestGroups = abTestGroups != null ? abTestGroups.ToString() : string.Empty;

			foreach (Type type in CONFIG_TYPES)
			{
				object config = null;
				JToken section = root[type.Name];
				if (section != null)
				{
					try
					{
						config = section.ToObject(type);
					}
					catch (Exception e)
					{
						SBDebug.LogError(e, "Balancing section does not fit " + type.Name);
					}
				}
				if (config == null)
				{
					config = Activator.CreateInstance(type);
				}
				holder.configs[type] = config;
			}
			return holder;
		}

		private static Type[] FindConfigTypes()
		{
			List<Type> types = new List<Type>();
			foreach (Type type in typeof(ConfigService).Assembly.GetTypes())
			{
				if (typeof(IConfig).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters
					&& type.GetConstructor(Type.EmptyTypes) != null)
				{
					types.Add(type);
				}
			}
			return types.ToArray();
		}

		private static string ReadBundledBalancing()
		{
			TextAsset asset = Resources.Load<TextAsset>(BUNDLED_BALANCING_PATH);
			return asset != null ? asset.text : null;
		}

		private static string GetFetchUrl()
		{
			string url = Environment.GetEnvironmentVariable(FETCH_URL_ENVIRONMENT_VARIABLE);
			if (string.IsNullOrEmpty(url))
			{
				TextAsset asset = Resources.Load<TextAsset>(FETCH_URL_PATH);
				url = asset != null ? asset.text.Trim() : null;
			}
			return url;
		}

		private static string FetchedBalancingPath()
		{
			return Path.Combine(Application.persistentDataPath, FETCHED_BALANCING_FILE);
		}

		private static string ReadFetchedBalancing()
		{
			string path = FetchedBalancingPath();
			return File.Exists(path) ? File.ReadAllText(path) : null;
		}

		private static void WriteFetchedBalancing(string json)
		{
			try
			{
				File.WriteAllText(FetchedBalancingPath(), json);
			}
			catch (Exception e)
			{
				SBDebug.LogError(e, "Could not save the fetched balancing");
			}
		}
	}
}
