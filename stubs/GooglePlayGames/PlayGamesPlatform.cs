// Stands in for Google Play Games' PlayGamesPlatform: sign-in, saved games in a local folder, achievements and leaderboards.
using System;
using System.Collections.Generic;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>
    /// Sign-in answers SignInResult. Saved games are files under Application.persistentDataPath/cloud:
    /// "name.bin" is the copy, "name.conflict.bin" a second copy of the same name (a conflict).
    /// Every answer comes back at once, inside the call. Reports are kept in the lists below and logged.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        /// <summary>Tests only: what sign-in answers.</summary>
        public static bool SignInResult = true;

        /// <summary>Tests only: set to a failure to make every saved game request answer with it.</summary>
        public static SavedGameRequestStatus CloudStatus = SavedGameRequestStatus.Success;

        public static List<KeyValuePair<string, double>> AchievementReports = new List<KeyValuePair<string, double>>();
        public static List<KeyValuePair<string, int>> IncrementReports = new List<KeyValuePair<string, int>>();
        public static List<KeyValuePair<string, long>> ScoreReports = new List<KeyValuePair<string, long>>();

        static PlayGamesPlatform instance;

        LocalUser user = new LocalUser();
        LocalSavedGameClient savedGameClient = new LocalSavedGameClient();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) { instance = new PlayGamesPlatform(); }
                return instance;
            }
        }

        public ILocalUser localUser
        {
            get
            {
                return user;
            }
        }

        public ISavedGameClient SavedGame
        {
            get
            {
                return savedGameClient;
            }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (Report("achievement " + achievementID + " progress " + progress, callback))
            {
                AchievementReports.Add(new KeyValuePair<string, double>(achievementID, progress));
            }
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (Report("achievement " + achievementID + " incremented by " + steps, callback))
            {
                IncrementReports.Add(new KeyValuePair<string, int>(achievementID, steps));
            }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Report("score " + score + " to leaderboard " + board, callback))
            {
                ScoreReports.Add(new KeyValuePair<string, long>(board, score));
            }
        }

        /// <summary>
        /// Only logs here; the library opens the Play Games achievements screen, and
        /// ShowLeaderboardUI below opens its leaderboards screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Debug.Log("PlayGamesPlatform: ShowAchievementsUI");
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("PlayGamesPlatform: ShowLeaderboardUI");
        }

        /// <summary>Tests only: writes a second copy of a saved game, which the next open finds as a conflict.</summary>
        public static void WriteConflictingCopy(string filename, byte[] data)
        {
            Directory.CreateDirectory(LocalSavedGameClient.Folder);
            File.WriteAllBytes(LocalSavedGameClient.ConflictPath(filename), data);
        }

        bool Report(string what, Action<bool> callback)
        {
            bool ok = user.authenticated;
            Debug.Log("PlayGamesPlatform: " + what + (ok ? string.Empty : " not reported, not signed in"));
            if (callback != null) { callback(ok); }
            return ok;
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = SignInResult;
                Debug.Log("PlayGamesPlatform: sign-in " + (authenticated ? "succeeded" : "failed"));
                callback(authenticated);
            }
        }
    }

    class LocalSavedGame : ISavedGameMetadata
    {
        public string path;

        public LocalSavedGame(string filename, string path, bool isOpen)
        {
            Filename = filename;
            this.path = path;
            IsOpen = isOpen;
        }

        public bool IsOpen { get; private set; }

        public string Filename { get; private set; }

        public DateTime LastModifiedTimestamp
        {
            get
            {
                // Taken from the local file's write time, or DateTime's default when no file
                // exists; the library reports the service's last-modified time instead.
                return File.Exists(path) ? File.GetLastWriteTime(path) : default(DateTime);
            }
        }
    }

    class LocalSavedGameClient : ISavedGameClient
    {
        public static string Folder
        {
            get
            {
                return Path.Combine(Application.persistentDataPath, "cloud");
            }
        }

        public static string MainPath(string filename)
        {
            return Path.Combine(Folder, filename + ".bin");
        }

        public static string ConflictPath(string filename)
        {
            return Path.Combine(Folder, filename + ".conflict.bin");
        }

        static SavedGameRequestStatus Check()
        {
            if (!PlayGamesPlatform.Instance.localUser.authenticated) { return SavedGameRequestStatus.AuthenticationError; }
            return PlayGamesPlatform.CloudStatus;
        }

        /// <summary>
        /// Opens the named saved game. With two copies of the name the conflict callback gets both (their data
        /// too when prefetchDataOnConflict); the open completes once the resolver is given the one to keep.
        /// </summary>
        public void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict,
            ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            // The source argument is not read here; in the library it chooses between cached data
            // and a fresh network read.
            SavedGameRequestStatus status = Check();
            if (status == SavedGameRequestStatus.Success && string.IsNullOrEmpty(filename)) { status = SavedGameRequestStatus.BadInputError; }
            if (status != SavedGameRequestStatus.Success)
            {
                completedCallback(status, null);
                return;
            }
            string main = MainPath(filename);
            string conflict = ConflictPath(filename);
            if (File.Exists(conflict) && !File.Exists(main))
            {
                File.Move(conflict, main);
            }
            if (File.Exists(conflict))
            {
                Debug.Log("PlayGamesPlatform: saved game " + filename + " has two copies, a conflict");
                LocalSavedGame original = new LocalSavedGame(filename, main, false);
                LocalSavedGame unmerged = new LocalSavedGame(filename, conflict, false);
                conflictCallback(new Resolver(filename, original, unmerged, completedCallback), original,
                    prefetchDataOnConflict ? File.ReadAllBytes(main) : null, unmerged,
                    prefetchDataOnConflict ? File.ReadAllBytes(conflict) : null);
                return;
            }
            completedCallback(SavedGameRequestStatus.Success, new LocalSavedGame(filename, main, true));
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            SavedGameRequestStatus status = Check();
            LocalSavedGame game = metadata as LocalSavedGame;
            if (status == SavedGameRequestStatus.Success && (game == null || !game.IsOpen)) { status = SavedGameRequestStatus.BadInputError; }
            if (status != SavedGameRequestStatus.Success)
            {
                completedCallback(status, null);
                return;
            }
            completedCallback(SavedGameRequestStatus.Success, File.Exists(game.path) ? File.ReadAllBytes(game.path) : new byte[0]);
        }

        /// <summary>Writes the data as the saved game's copy; the metadata handed back is closed.</summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // updateForMetadata is not applied here; the library writes the description, played
            // time and cover image it carries into the saved game's metadata.
            SavedGameRequestStatus status = Check();
            LocalSavedGame game = metadata as LocalSavedGame;
            if (status == SavedGameRequestStatus.Success && (game == null || !game.IsOpen || updatedBinaryData == null)) { status = SavedGameRequestStatus.BadInputError; }
            if (status != SavedGameRequestStatus.Success)
            {
                callback(status, null);
                return;
            }
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(game.path, updatedBinaryData);
            Debug.Log("PlayGamesPlatform: saved game " + game.Filename + " committed, " + updatedBinaryData.Length + " bytes");
            callback(SavedGameRequestStatus.Success, new LocalSavedGame(game.Filename, game.path, false));
        }

        class Resolver : IConflictResolver
        {
            string filename;
            LocalSavedGame original;
            LocalSavedGame unmerged;
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback;

            public Resolver(string filename, LocalSavedGame original, LocalSavedGame unmerged,
                Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
            {
                this.filename = filename;
                this.original = original;
                this.unmerged = unmerged;
                this.completedCallback = completedCallback;
            }

            public void ChooseMetadata(ISavedGameMetadata chosenMetadata)
            {
                if (chosenMetadata != original && chosenMetadata != unmerged)
                {
                    completedCallback(SavedGameRequestStatus.BadInputError, null);
                    return;
                }
                if (chosenMetadata == unmerged)
                {
                    File.Copy(unmerged.path, original.path, true);
                }
                File.Delete(unmerged.path);
                Debug.Log("PlayGamesPlatform: conflict on " + filename + " resolved to the " + (chosenMetadata == unmerged ? "unmerged" : "original") + " copy");
                completedCallback(SavedGameRequestStatus.Success, new LocalSavedGame(filename, original.path, true));
            }
        }
    }
}
