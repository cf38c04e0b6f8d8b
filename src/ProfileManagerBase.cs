using System;
using System.Collections.Generic;
using Promises;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The profile screen of an account (ID; the own one is myID): statistics, rank, achievements
/// and replays, each loaded by the game from the server.
/// </summary>
public abstract class ProfileManagerBase : zfMonoBehaviourSingleton<ProfileManagerBase>
{
    public Text ELOText;
    public Text GamesWonText;
    public Text GamesLostText;
    public Text GamesPlayedText;
    public Text FriendlyGamesWonText;
    public Text FriendlyGamesLostText;
    public Text FriendlyGamesPlayedText;
    public Image[] RankImages = new Image[0];
    public GameObject ReplayPrefab;
    public Transform ReplaysContent;

    /// <summary>The account shown.</summary>
    public Guid ID;

    /// <summary>The signed-in account.</summary>
    public Guid myID
    {
        get { return zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id; }
    }

    protected abstract void LoadAchievements();
    protected abstract void LoadRanking();
    protected abstract void LoadReplays();
    protected abstract void LoadStatistics();

    /// <summary>The picture of that name or address.</summary>
    public static Promise<Texture> GetProfileImage(string imageUrl)
    {
        Deferred<Texture> deferred = new Deferred<Texture>();
        zfMonoBehaviourSingleton<ProfilePicsRepo>.Instance.GetProfilePic(imageUrl)
            .Done(picture => deferred.Resolve(picture.Item2))
            .Fail(picture => deferred.Reject());
        return deferred.Promise();
    }

    /// <summary>Opens the signed-in account's profile and loads it.</summary>
    public void ProfileClicked()
    {
        ID = myID;
        gameObject.SetActive(true);
        LoadStatistics();
        LoadRanking();
        LoadAchievements();
        LoadReplays();
    }

    public void ClearReplays()
    {
        foreach (Transform replay in Replays())
        {
            Destroy(replay.gameObject);
        }
    }

    public void RemoveReplay(Guid replayId)
    {
        foreach (Transform replay in Replays())
        {
            if (replay.GetComponent<ReplayBase>().ReplayId == replayId)
            {
                Destroy(replay.gameObject);
            }
        }
    }

    private List<Transform> Replays()
    {
        List<Transform> replays = new List<Transform>();
        foreach (Transform replay in ReplaysContent)
        {
            replays.Add(replay);
        }
        return replays;
    }
}
