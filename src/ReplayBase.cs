/*
 * Fills a replay list row from one game's data: player names, pictures, UTC times, and a delete
 * button for the signed-in account's own games. Subclasses define delete and click actions.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using ddNet.BaseLogic.BaseModel;

using System.Linq;

public abstract class ReplayBase : MonoBehaviour
{
    public Text StartTime;
    public Text EndTime;
    public Button DeleteButton;
    public RawImage Player1Image;
    public RawImage Player2Image;
    public Text Player1Name;
    public Text Player2Name;
    
    [HideInInspector]
    public System.Guid ReplayId;
    
    public abstract void DeleteReplay();
    
    public abstract void Clicked();
    
    public void Init(GameReplayData data)
    {
        // Needs two PlayerOrder entries, each a PlayerDict key, or these indexers throw.
        ReplayPlayerInfo player1 = data.PlayerDict[data.PlayerOrder[0]];
        ReplayPlayerInfo player2 = data.PlayerDict[data.PlayerOrder[1]];
            
        Player1Name.text = player1.Name;
        Player2Name.text = player2.Name;
            
        // Pictures load asynchronously, so textures may appear after Init returns.
        zfMonoBehaviourSingleton<ProfilePicsRepo>.Instance.GetProfilePic(player1.ProfilePic)
                .Done(tuple =>  Player1Image.texture = tuple.Item2);
            
            
        zfMonoBehaviourSingleton<ProfilePicsRepo>.Instance.GetProfilePic(player2.ProfilePic)
                .Done((tuple =>  Player2Image.texture = tuple.Item2));
            
            
            
        // Converted to UTC, then "g" gives short date and time in the current culture.
        StartTime.text = data.GameStartTime.ToUniversalTime().ToString("g");
        EndTime.text = data.GameEndTime.ToUniversalTime().ToString("g");


        // Shown only when the account matches PlayerDict's first or last key and the active
        // profile's ID.
        DeleteButton.gameObject.SetActive(
            (data.PlayerDict.Keys.First() == zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id ||
             data.PlayerDict.Keys.Last() == zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id) &&
            zfMonoBehaviourSingleton<ProfileManagerBase>.Instance.ID ==
            zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id) ;
        
        ReplayId = data.GameId;
    }
}
