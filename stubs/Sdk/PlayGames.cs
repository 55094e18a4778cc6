// Stands in for the Play Games plugin (sign-in and cloud saved games): activating makes the platform
// Social.Active and its user signs in at once while Engine.Online, and fails to while offline; saved
// games live in memory by file name (open, commit, read, delete), across scene loads, until
// PlayGamesPlatform.Reset() or an engine reset; an open, commit or read made offline answers NetworkError.
// It also declares, empty, the plugin types that the plugin files in src/GooglePlayGames and src/Com
// name but nothing calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static bool DebugLogEnabled { get; set; }
		public static PlayGamesPlatform Instance { get; private set; }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance = new PlayGamesPlatform(); }

		public static PlayGamesPlatform Activate()
		{
			if (Instance == null) Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void RegisterReset() { Engine.ResetHooks.Add(Reset); }

		// Forgets every saved game (also at each engine reset, which signs the user out).
		public static void Reset() { SavedGameClient.files.Clear(); }

		readonly User user = new User();
		public ILocalUser localUser { get { return user; } }
		public ISavedGameClient SavedGame { get; } = new SavedGameClient();

		class User : ILocalUser
		{
			public bool authenticated { get; private set; }
			/// <summary>
			/// The name and id are fixed, where the plugin reports those of the signed-in player.
			/// </summary>
			public string userName { get { return "Player"; } }
			public string id { get { return "player"; } }
			/// <summary>
			/// This answers within the call, where the plugin answers later, once sign-in
			/// completes.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				authenticated = Engine.Online;
				callback(authenticated);
			}
		}
	}

	class SavedGameClient : ISavedGameClient
	{
		internal static readonly Dictionary<string, SavedFile> files = new Dictionary<string, SavedFile>();
		static long clock;

		internal class SavedFile : ISavedGameMetadata
		{
			public string Filename { get; set; }
			public string Description { get; set; }
			internal byte[] data;
			internal long stamp;
			public override string ToString() { return Filename; }
		}

		public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
			ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			SavedFile file;
			if (!files.TryGetValue(filename, out file)) file = new SavedFile { Filename = filename, Description = string.Empty };
			callback(Status(), file);
		}

		// The "player" picks the most recent saved game, else a new unnamed one when creating is offered, else closes.
		public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
			bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			SavedFile latest = null;
			foreach (SavedFile f in files.Values) if (latest == null || f.stamp > latest.stamp) latest = f;
			if (latest == null && showCreateSaveUI) latest = new SavedFile { Filename = string.Empty, Description = string.Empty };
			callback(latest != null ? SelectUIStatus.SavedGameSelected : SelectUIStatus.UserClosedUI, latest);
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
			byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!Engine.Online) { callback(SavedGameRequestStatus.NetworkError, metadata); return; }
			var file = new SavedFile
			{
				Filename = metadata.Filename,
				Description = updateForMetadata.description ?? metadata.Description,
				data = (byte[])updatedBinaryData.Clone(),
				stamp = ++clock
			};
			files[file.Filename] = file;
			callback(SavedGameRequestStatus.Success, file);
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			SavedFile file;
			completedCallback(Status(),
				!Engine.Online ? null : files.TryGetValue(metadata.Filename, out file) ? (byte[])file.data.Clone() : new byte[0]);
		}

		public void Delete(ISavedGameMetadata metadata) { files.Remove(metadata.Filename); }

		static SavedGameRequestStatus Status() { return Engine.Online ? SavedGameRequestStatus.Success : SavedGameRequestStatus.NetworkError; }
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}

	public enum CommonStatusCodes { }
	public enum ResponseStatus { }
	public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus { Success, NetworkError }
	public enum SelectUIStatus { SavedGameSelected, UserClosedUI }
	public enum ConflictResolutionStrategy { UseLongestPlaytime }

	public interface ISavedGameMetadata
	{
		string Filename { get; }
		string Description { get; }
	}

	public class SavedGameMetadataUpdate
	{
		internal string description;

		public class Builder
		{
			string description;
			public Builder WithUpdatedDescription(string description) { this.description = description; return this; }
			/// <summary>
			/// The image is dropped, where the plugin stores it as the saved game's cover image.
			/// </summary>
			public Builder WithUpdatedPngCoverImage(byte[] newPngCoverImage) { return this; }
			public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate { description = description }; }
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source,
			ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
			bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
			byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void Delete(ISavedGameMetadata metadata);
	}
}

namespace GooglePlayGames.BasicApi.Events { public interface IEvent { } }
namespace GooglePlayGames.BasicApi.Nearby { public struct EndpointDetails { } }
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation { }
	public class TurnBasedMatch { }
}
namespace GooglePlayGames.Native.PInvoke { public class PlatformConfiguration { } }
namespace GooglePlayGames.Android { public class Stats_LoadPlayerStatsResultObject { } }
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }
	public class GoogleApiClient { }
	public class PendingResult<R> { }
}
