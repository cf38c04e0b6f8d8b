/*
 * Builds the new-game lobby in local or custom mode. Both modes clear it first and seat the local
 * player in seat 0 through SeatLocalPlayer. Local mode lists a guest and three AI opponents;
 * custom mode logs in, fetches friends, and only then seats the player and lists the friends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ddNet.Logic.PXW.AI;
using ddNet.BaseLogic.Profile;
using Assets._DDNetLibs.Net;
using I2.Loc;

public class PXWNewGameManager : NewGameManager
{

	public override void InitLocalGame()
	{
		Clear();
		PlayerInfo.gameObject.SetActive(false);

		mode = GameManagerMode.Local;
		SeatLocalPlayer();

		// Add AI's
		GameObject guest = (GameObject)Instantiate(MenuPlayerPrefab);
		// The guest is a non-AI entry with the game's standard picture.
		guest.GetComponent<MenuPlayer>().Init(true, false, 0, ScriptLocalization.Get("Guest"), null, this.zfInstantReference<ddNetIdentityManager>().GamePrefix + "_STD");
		guest.transform.SetParent(PlayerContainer);
		guest.transform.localScale = new Vector3(1f, 1f, 1f);
		guest.GetComponent<Button>().onClick.AddListener(() => { PlayerClicked(guest); });
		
		GameObject player = (GameObject)Instantiate(MenuPlayerPrefab);
		// The AI entries carry indices 0, 1 and 2, and their name prefixes are what the main menu
		// matches to restore AI choices on reload.
		player.GetComponent<MenuPlayer>().Init(true, true, 0, "Lula " + ScriptLocalization.Get("easy"), null, "ai_easy");
		player.transform.SetParent(PlayerContainer);
		player.transform.localScale = new Vector3(1f, 1f, 1f);
		player.GetComponent<Button>().onClick.AddListener(() => { PlayerClicked(player); });
		
		GameObject player2 = (GameObject)Instantiate(MenuPlayerPrefab);
		player2.GetComponent<MenuPlayer>().Init(true, true, 1, "Hoo " + ScriptLocalization.Get("medium"), null, "ai_medium");
		player2.transform.SetParent(PlayerContainer);
		player2.transform.localScale = new Vector3(1f, 1f, 1f);
		player2.GetComponent<Button>().onClick.AddListener(() => { PlayerClicked(player2); });
		
		GameObject player3 = (GameObject)Instantiate(MenuPlayerPrefab);
		player3.GetComponent<MenuPlayer>().Init(true, true, 2, "Ute " + ScriptLocalization.Get("hard"), null, "ai_hard");
		player3.transform.SetParent(PlayerContainer);
		player3.transform.localScale = new Vector3(1f, 1f, 1f);
		player3.GetComponent<Button>().onClick.AddListener(() => { PlayerClicked(player3); });
	}

	/// <summary>
	/// Seats the local player, with the stored profile name and picture, in seat 0 of the lobby.
	/// </summary>
	private MenuPlayer SeatLocalPlayer()
	{
		string name = PlayerPrefs.GetString("ProfileName");
		// Unity's GetString returns an empty string for a missing key, so a player with no saved
		// name gets the localized label.
		if(name == string.Empty)
		{
			name = ScriptLocalization.Get("Local Player");
		}

		GameObject playerbase = (GameObject)Instantiate(MenuPlayerPrefab);
		// The picture falls back to the game's standard image when no ProfileImage is stored.
		playerbase.GetComponent<MenuPlayer>().Init(true, false, 0, name, null, PlayerPrefs.GetString("ProfileImage", this.zfInstantReference<ddNetIdentityManager>().GamePrefix + "_STD"));
		playerbase.transform.SetParent(DropHandlers[0].transform);
		// The drop handler is given the object and rechecks its content before the lobby assigns
		// the player to seat 0.
		DropHandlers[0].GetComponent<PlayerDropHandler>().Content = playerbase;
		DropHandlers[0].GetComponent<PlayerDropHandler>().CheckContent();
		SetPlayer(playerbase.GetComponent<MenuPlayer>(), 0);
		playerbase.transform.localPosition = Vector3.zero;
		playerbase.transform.localScale = new Vector3(1f, 1f, 1f);
		playerbase.GetComponent<PlayerDragHandler>().DragTriggerDir = DragTriggerDir.Both;
		return playerbase.GetComponent<MenuPlayer>();
	}

	/// <summary>
	/// Builds the lobby of a custom game: the local player, as the account's own friend entry, in seat 0, and the
	/// account's friends to choose from.
	/// </summary>
	public override void InitCustomGame()
	{
		Clear();
		PlayerInfo.gameObject.SetActive(false);
		mode = GameManagerMode.Custom;
		ddNetIdentityManager identity = this.zfInstantReference<ddNetIdentityManager>();
		// The friends request starts only after login succeeds, and seating happens in its
		// callback, so the lobby stays empty until both replies arrive.
		identity.RegisterOrLogin().Done(() => ProfileRepo.Instance.Friends(identity.ddNetId).Done(friends =>
		{
			MenuPlayer own = SeatLocalPlayer();
			// The own entry gets a FriendInfo built from the account id and the seated name and
			// picture, so a custom game start can invite the local player as players[0].
			own.FriendInfo = new FriendInfo { ddNetId = identity.ddNetId, DisplayName = own.Name, ProfilePicUrl = own.ImageName };
			foreach (FriendInfo friend in friends.Values)
			{
				GameObject player = (GameObject)Instantiate(MenuPlayerPrefab);
				// Friend entries are non-AI and keep their FriendInfo for the invite list.
				player.GetComponent<MenuPlayer>().Init(false, false, 0, friend.DisplayName, friend, friend.ProfilePicUrl);
				player.transform.SetParent(PlayerContainer);
				player.GetComponent<Button>().onClick.AddListener(() => { PlayerClicked(player); });
			}
		}));
	}
}
