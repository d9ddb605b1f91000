/*
 * Signs in to Google Play Games and keeps the player's save in step between the cloud saved game
 * and local storage. After sign-in, LoadData or SaveData opens the saved game. The shared isSaving
 * flag tells OnSavedGameOpend whether to read the save or commit local data, and any failure falls
 * back to the local save. Conflicts and cloud-versus-local choices both go through
 * GameState.CompareData on the save dates. Static helpers report achievements and leaderboard
 * scores and open their UIs.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class TORVOROSocialPlatforms : MonoBehaviour
{
    public bool UseCloudSave = true;
    private bool isSaving = false;

    #region PublicMethod

    public bool Authenticated
    {
        get
        {
            return Social.localUser.authenticated;
        }
    }
    #region Init
    public void Start()
    {
        Social.localUser.Authenticate(onProcessAuthentication);
    }

    void onProcessAuthentication(bool success)
    {
        Debug.Log("onProcessAuthentication: " + success);
        // A failed sign-in turns cloud saving off; loading goes ahead either way.
        if (!success)
        {
            UseCloudSave = success;
        }
        LoadData();
    }
    #endregion
    #region LoadStaticData
    void StringToGameData(string cloudData, string localData)
    {
        // Chooses which save to keep. Empty cloud data keeps the local save, and empty local data
        // writes the cloud string into PlayerPrefs. With both present, a state that fails to parse
        // loses; otherwise the cloud wins when CompareData returns true. LoadFile then runs in
        // every case.
        if (cloudData == null || cloudData == string.Empty)
            Debug.Log("Load local file. Cloud empty");
        else
        if (localData == null || localData == string.Empty)
        {
            Debug.Log("Load cloud file. Local empty");
            JsonCore.JsonController json = PlayerInformationStatic.GetJsonController();
            PlayerPrefs.SetString(json.key, cloudData);
        }
        else
        {
            Debug.Log("Cloud data and Local data");
            JsonCore.JsonController json = PlayerInformationStatic.GetJsonController();
            GameState cloudState = json.GetGameState(cloudData);
            GameState localState = json.GetGameState(localData);
            if (cloudState == null)
            {
                Debug.Log("Load local file.");
            }
            else
            if (localState == null)
            {
                PlayerPrefs.SetString(json.key, cloudData);
                Debug.Log("Load cloud file.");
            }
            else
            if (GameState.CompareData(cloudState.date, localState.date))
            {
                PlayerPrefs.SetString(json.key, cloudData);
                Debug.Log("Load cloud file.");
            }
            else Debug.Log("Load local file.");
        }
        PlayerInformationStatic.LoadFile();
    }
    #endregion
    #region Save/Load
    public void LoadData()
    {
        if (UseCloudSave && Authenticated)
        {
            // isSaving must be set before opening, because OnSavedGameOpend reads it to choose the
            // read path.
            isSaving = false;
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithManualConflictResolution(PlayerInformationStatic.key, DataSource.ReadCacheOrNetwork,
        true, ResolveConflict, OnSavedGameOpend);
            // Local data is loaded right away. The cloud open completes later, and
            // StringToGameData may then replace that data.
            PlayerInformationStatic.LoadLocal();
        }
        else
        {
            Debug.Log("Load local file. Without social");
            PlayerInformationStatic.LoadLocal();
        }
    }
    public void SaveData()
    {
        if (UseCloudSave && Authenticated)
        {
            isSaving = true;
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithManualConflictResolution(PlayerInformationStatic.key, DataSource.ReadCacheOrNetwork,
       true, ResolveConflict, OnSavedGameOpend);
        }
        else
        {
            Debug.Log("Save local file. Without social");
            PlayerInformationStatic.SaveLocal();
        }
        
    }
    #endregion
    #region Conflict/OpenGame
    void ResolveConflict(IConflictResolver resorver,ISavedGameMetadata original,
        byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData)
    {
        // A side with no data loses at once. With both sides present, CompareData on the two save
        // dates picks original when it returns true, and unmerged otherwise.
        if (originalData == null)
            resorver.ChooseMetadata(unmerged);
        else if (unmergedData == null)
            resorver.ChooseMetadata(original);
        else
        { 
            JsonCore.JsonController json = PlayerInformationStatic.GetJsonController();
            GameState originalState = json.DataToGameState(originalData);
            GameState unmergedState = json.DataToGameState(unmergedData);

            if (GameState.CompareData(originalState.date, unmergedState.date))
                resorver.ChooseMetadata(original);
            else resorver.ChooseMetadata(unmerged);
        }
    }
    void OnSavedGameOpend(SavedGameRequestStatus status,ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            if (!isSaving)
                LoadGame(game);
            else SaveGame(game);
        }
        else
        {
            // If opening fails, the same operation is done on local storage instead.
            if (!isSaving)
                PlayerInformationStatic.LoadLocal();
            else PlayerInformationStatic.SaveLocal();
        }
    }
    #endregion
    #region SaveLoadOpenGame
    void LoadGame(ISavedGameMetadata game)
    {
        ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, OnSaveGameDataRead);
    }
    void SaveGame(ISavedGameMetadata game)
    {
        // The local save is written before the PlayerPrefs string is read, and that string is
        // committed as ASCII bytes with an empty metadata update.
        PlayerInformationStatic.SaveLocal();
        JsonCore.JsonController json = PlayerInformationStatic.GetJsonController();
        byte[] byteData = System.Text.Encoding.ASCII.GetBytes(json.GetPlayerPrefs());
        SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder().Build();
        ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, update, byteData, OnSaveGameDataWritten);
    }
    void OnSaveGameDataRead(SavedGameRequestStatus status, byte[] saveData)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            JsonCore.JsonController json = PlayerInformationStatic.GetJsonController();
            // Null cloud bytes become a null string, which StringToGameData treats as an empty
            // cloud save.
            string cloudData = saveData == null ? null : System.Text.Encoding.ASCII.GetString(saveData);
            string localData = json.GetPlayerPrefs();
            StringToGameData(cloudData, localData);
        }
    }
    void OnSaveGameDataWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
    }
    #endregion
    #endregion
    #region SocialPlatformMethod
    public static void UnlickAchievments(string id)
    {
        // Reporting 100 percent progress unlocks the achievement; the result is ignored.
        Social.ReportProgress(id, 100, success => { });
    }
    public static void IncrementAchievments(string id, int stepsToIncrement)
    {
        // Adds steps to an incremental achievement; the result callback does nothing.
        PlayGamesPlatform.Instance.IncrementAchievement(id, stepsToIncrement, success => { });
    }
    public static void ShowAchievmentsUI()
    {
        Social.ShowAchievementsUI();
    }
    public static void AddScoreToLeaderboard(string leaderboardID, long score)
    {
        Social.ReportScore(score, leaderboardID, success => { });
    }
    public static void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }
    #endregion
}
