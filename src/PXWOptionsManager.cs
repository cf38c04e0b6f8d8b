/*
 * Stores two options in PlayerPrefs: a speed value defaulting to 1, and a score mode stored as 1
 * or 0 that defaults to classic. Init mirrors the score mode onto two toggles that act as a pair.
 * Each toggle handler writes only when its toggle turns on, so a toggle turning off alone changes
 * nothing.
 */
using UnityEngine;
using ddNet.BaseLogic.ddNetMessaging.Signals.Matchmaking;
using ddNet.BaseLogic.BaseModel;
using I2.Loc;
using System.Timers;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.MatchMaking;
using ddNet.Logic.PXW.Model;
using Promises;
using ddNet.BaseLogic.Profile;
using ddNet.Logic.PXW.Events;
using ddNet.Logic.Base.ddNetMessaging;
using ddNet.BaseLogic.Social;
using UnityEngine.UI;
public class PXWOptionsManager : OptionsManager
{
	public Toggle ClassicToggle;
	public Toggle PositiveToggle;
	
	protected int speedSlider
	{
		get { return PlayerPrefs.GetInt ("SpeedSlider", 1); }
		set { PlayerPrefs.SetInt ("SpeedSlider", value); }
	}

	public bool ClassicScoreSetting
	{
		get { return PlayerPrefs.GetInt ("ClassicScoreSetting", 1) == 1; }
		set
		{
			int val = value ? 1 : 0;
			PlayerPrefs.SetInt ("ClassicScoreSetting", val);
		}
	}
	
	public override void Init()
	{
		// Setting the toggles runs only on the first Init.
		if (initialized)
		{
			return;
		}
		ClassicToggle.isOn = ClassicScoreSetting;
		PositiveToggle.isOn = !ClassicScoreSetting;
		
		base.Init();
	}
	
	public void ToggleClassic(bool value)
	{
		if(!value)
			return;
		ClassicScoreSetting = value;
	}
	
	public void TogglePositive(bool value)
	{
		if(!value)
			return;
		ClassicScoreSetting = !value;
	}
}
