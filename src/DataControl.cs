/*
 * Stores profiles, save slots, mission progress, settings and the tutorial flag in Unity
 * PlayerPrefs, with keys built by joining the constants below with underscores. The keys nest: a
 * profile is "Profile_<id>", a save slot is "Profile_<id>_SaveData_<slot>", and data for one slot
 * adds "_<name>" to the slot key. Multi-part values are joined with '|': a profile is "name|used",
 * a mission is "completedTimes|available", and the current missions are a list of ids. Loads fall
 * back to MainControl defaults or fixed values when a key has never been written.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataControl : MonoBehaviour
{
	/// <summary>
	/// ************************** IMPORTANT 
	/// To organize the names of the data of the stats in the save you are going to
	/// do, use the string constant declaration
	/// It is to have just one point of change of a datakey in the whole system
	/// It is to avoid possible missing loads in the page sets UP and clean. 
	/// ************************** IMPORTANT
	/// </summary>
	#region Save Game Data
	/// <summary>
	/// IMPORTANT ***************************** MULTI-PROFILE SISTEM
	/// These can be used to decide the name/initials of your game in the palyerprefs
	/// keychain, in order not to have name conflicts
	/// http://unity3d.com/support/documentation/ScriptReference/PlayerPrefs.html
	/// ************************************************************************
	/// </summary>
	public const string PLAYER_PREFS_SAVE_KEY_PROFILE = "Profile";
	/// <summary>
	/// Pieces of the PlayerPrefs keys. The per-slot keys below all start with PROFILE, profile id,
	/// SAVEDATA and slot, in that order.
	/// </summary>
	public const string PLAYER_PREFS_SAVE_KEY_SAVEDATA = "SaveData";
	public const string PLAYER_PREFS_SAVE_KEY_USED = "Used";
	public const string PLAYER_PREFS_SAVE_KEY_MISSION_INFO = "MissionInfo";
	public const string PLAYER_PREFS_SAVE_KEY_CURRENT_MISSION = "CurrentMission";
	public const string PLAYER_PREFS_SAVE_KEY_CURRENT_MISSIONS = "CurrentMissions";
	public const string PLAYER_PREFS_SAVE_KEY_CURRENT_MISSION_PACKAGE = "CurrentMissionPackageTaken";
	public const string PLAYER_PREFS_SAVE_KEY_CURRENT_LANGUAGE = "CurrentLanguage";
	public const string PLAYER_PREFS_SAVE_KEY_TUTORIAL = "TutorialDone";

	/// <summary>
	/// Profile 1, slot 2 writes under "Profile_1_SaveData_2".
	/// </summary>
	public static void SaveGame(int profileId, int saveSlot, string saveData)
	{
		PlayerPrefs.SetString(PLAYER_PREFS_SAVE_KEY_PROFILE + "_" + profileId + "_" + PLAYER_PREFS_SAVE_KEY_SAVEDATA + "_" + saveSlot, saveData);
	}
	/// <summary>
	/// A slot with no stored value returns DEFAULT_SAVEDGAME_TITLE. That makes a never-used slot
	/// look the same as a slot that DeleteProfile has reset.
	/// </summary>
	public static string LoadGame(int profileId, int saveSlot)
	{
		return PlayerPrefs.GetString(PLAYER_PREFS_SAVE_KEY_PROFILE + "_" + profileId + "_" + PLAYER_PREFS_SAVE_KEY_SAVEDATA + "_" + saveSlot, MainControl.DEFAULT_SAVEDGAME_TITLE);
	}
	public static string[] LoadGames(int profileId)
	{
		// Reads slots 0 to MAX_SAVEGAMES-1, using the same key and default as LoadGame.
		string[] games = new string[MainControl.MAX_SAVEGAMES];
		for (int i = 0; i < games.Length; i++)
		{
			games[i] = PlayerPrefs.GetString(PLAYER_PREFS_SAVE_KEY_PROFILE + "_" + profileId + "_" + PLAYER_PREFS_SAVE_KEY_SAVEDATA + "_" + i, MainControl.DEFAULT_SAVEDGAME_TITLE);
		}
		return games;
	}
	#endregion

	#region Profile Data
	public static void SaveProfile(int profileId, string profileName, bool profileUsed)
	{
		// Ids outside 0 to MAX_PROFILES-1 only log an error and write nothing.
		if (profileId < 0 || profileId >= MainControl.MAX_PROFILES)
		{
			Debug.LogError("ERROR: INVALID PROFILE ID!");
			return;
		}
		// For example, a profile named "Pilot" that is in use is stored as "Pilot|1".
		PlayerPrefs.SetString(PLAYER_PREFS_SAVE_KEY_PROFILE + "_" + profileId, profileName + "|" + (profileUsed ? "1" : "0"));
	}

	public static string[] LoadProfiles()
	{
		string[] profiles = new string[MainControl.MAX_PROFILES];
		for (int i = 0; i < MainControl.MAX_PROFILES; i++)
		{
			// The default "<DEFAULT_PROFILE_TITLE>|0" makes a profile that was never stored count
			// as unused. Any flag other than "0" counts as used.
			int profileUsed = PlayerPrefs.GetString(PLAYER_PREFS_SAVE_KEY_PROFILE + "_" + i, MainControl.DEFAULT_PROFILE_TITLE + "|0").Split('|')[1] == "0" ? 0 : 1;
			// The stored value is read a second time only for used profiles, and the name is taken
			// as the text before the '|'.
			profiles[i] = profileUsed == 1 ? PlayerPrefs.GetString(PLAYER_PREFS_SAVE_KEY_PROFILE + "_" + i).Split('|')[0] : MainControl.DEFAULT_PROFILE_TITLE;
		}

		return profiles;
	}

	public static void DeleteProfile(int profileId)
	{
		// Slot titles are overwritten with the default rather than their keys being deleted. The
		// mission and current-mission keys under each slot are not touched here.
		for (int j = 0; j < MainControl.MAX_SAVEGAMES; j++)
		{
			SaveGame(profileId, j, MainControl.DEFAULT_SAVEDGAME_TITLE);
		}
		SaveProfile(profileId, MainControl.DEFAULT_PROFILE_TITLE, false); //Sets the profile as completely empty (no profile name and not used)
	}
	#endregion

	#region Missions Data
	public static void SaveMissions(List<InteractMission> missions, int profileId, int saveGameId)
	{
		// With an empty list nothing is written.
		if (missions.Count <= 0)
			return;

		for (int i = 0; i < missions.Count; i++)
		{
			string saveString = missions[i].completedTimes + "|" + (missions[i].missionAvailable ? "1" : "0");

			// The key is per package, for example "Profile_0_SaveData_1_MissionInfo_<package>".
			// Missions that share a package write the same key, so the last one in the list wins.
			// Three completions on an available mission store "3|1".
			PlayerPrefs.SetString(PLAYER_PREFS_SAVE_KEY_PROFILE + "_" + profileId + "_" + PLAYER_PREFS_SAVE_KEY_SAVEDATA + "_" + saveGameId + "_"
				+ PLAYER_PREFS_SAVE_KEY_MISSION_INFO + "_" + missions[i].package.ToString(), saveString);
		}
	}

	public static void LoadMissions(List<InteractMission> missions, int profileId, int saveGameId)
	{
		// Fills the given missions in place. Missions with no stored data keep the values they
		// already had.
		if (missions.Count <= 0)
			return;

		for (int i = 0; i < missions.Count; i++)
		{
			string loadString = PlayerPrefs.GetString(PLAYER_PREFS_SAVE_KEY_PROFILE + "_" + profileId + "_" + PLAYER_PREFS_SAVE_KEY_SAVEDATA + "_" + saveGameId + "_"
				+ PLAYER_PREFS_SAVE_KEY_MISSION_INFO + "_" + missions[i].package.ToString());
			if (string.IsNullOrEmpty(loadString))
			{
				// The default is parsed like stored data, so it needs the same "count|flag" shape.
				loadString = MainControl.DEFAULT_MISSION_DATA_VALUE;
			}
			// A count that is not a number resets completedTimes to 0.
			if (!int.TryParse(loadString.Split('|')[0], out missions[i].completedTimes))
			{
				missions[i].completedTimes = 0;
			}
			// The stored flag is 1 for an available mission and 0 for one that is not.
			missions[i].missionAvailable = loadString.Split('|')[1] == "1";
		}
	}
	#endregion

	public static void SaveCurrentMissions(string[] currentMissionsIds, int profileId, int saveGameId)
	{
		string saveString = string.Empty;

		for (int i = 0; i < currentMissionsIds.Length; i++)
		{
			// The ids are joined without a trailing separator: {"4","0","7"} gives "4|0|7", and an
			// empty array stores an empty string.
			saveString += currentMissionsIds[i] + (i == currentMissionsIds.Length - 1 ? string.Empty : "|");
		}

		// A key of its own, apart from the one SaveCurrentMission writes its int to.
		PlayerPrefs.SetString(PLAYER_PREFS_SAVE_KEY_PROFILE + "_" + profileId + "_" + PLAYER_PREFS_SAVE_KEY_SAVEDATA + "_" + saveGameId + "_"
			+ PLAYER_PREFS_SAVE_KEY_CURRENT_MISSIONS, saveString);
	}

	public static void SaveCurrentMissionPackage(int profileId, int saveGameId, bool packageTaken)
	{
		// The flag is stored as 1 for taken and 0 for not taken. LoadCurrentMissionPackage reads
		// an absent key as false.
		PlayerPrefs.SetInt(PLAYER_PREFS_SAVE_KEY_PROFILE + "_" + profileId + "_" + PLAYER_PREFS_SAVE_KEY_SAVEDATA + "_" + saveGameId + "_"
			+ PLAYER_PREFS_SAVE_KEY_CURRENT_MISSION_PACKAGE, packageTaken ? 1 : 0);
	}

	public static bool LoadCurrentMissionPackage(int profileId, int saveGameId)
	{
		return PlayerPrefs.GetInt(PLAYER_PREFS_SAVE_KEY_PROFILE + "_" + profileId + "_" + PLAYER_PREFS_SAVE_KEY_SAVEDATA + "_" + saveGameId + "_"
			+ PLAYER_PREFS_SAVE_KEY_CURRENT_MISSION_PACKAGE, 0) == 1;
	}

	public static void SaveCurrentMission(int currentMissionInfo, int profileId, int saveGameId)
	{
		PlayerPrefs.SetInt(PLAYER_PREFS_SAVE_KEY_PROFILE + "_" + profileId + "_" + PLAYER_PREFS_SAVE_KEY_SAVEDATA + "_" + saveGameId + "_"
			+ PLAYER_PREFS_SAVE_KEY_CURRENT_MISSION, currentMissionInfo);
	}

	public static int LoadCurrentMission(int profileId, int saveGameId)
	{
		// Returns -1 when no current mission has been saved for this slot.
		return PlayerPrefs.GetInt(PLAYER_PREFS_SAVE_KEY_PROFILE + "_" + profileId + "_" + PLAYER_PREFS_SAVE_KEY_SAVEDATA + "_" + saveGameId + "_"
			+ PLAYER_PREFS_SAVE_KEY_CURRENT_MISSION, -1);
	}

	public static string[] LoadCurrentMissions(int profileId, int saveGameId)
	{
		string missionIds = string.Empty;
		// Builds the default list of MAX_MISSIONS_ACCEPTED zeros. With 3 this gives "0|0|0", so a
		// slot with nothing stored loads as all "0".
		for (int i = 0; i < MainControl.MAX_MISSIONS_ACCEPTED; i++)
		{
			missionIds += "0";
			if (i < MainControl.MAX_MISSIONS_ACCEPTED - 1)
				missionIds += "|";
		}

		string[] currentMissionIds = new string[MainControl.MAX_MISSIONS_ACCEPTED];
		// Each pass reads and splits the stored string again and keeps field j. The stored string
		// needs at least MAX_MISSIONS_ACCEPTED fields, which SaveCurrentMissions writes when it is
		// given that many ids.
		for (int j = 0; j < currentMissionIds.Length; j++)
		{
			currentMissionIds[j] = PlayerPrefs.GetString(PLAYER_PREFS_SAVE_KEY_PROFILE + "_" + profileId + "_" + PLAYER_PREFS_SAVE_KEY_SAVEDATA + "_" + saveGameId + "_"
				+ PLAYER_PREFS_SAVE_KEY_CURRENT_MISSIONS, missionIds).Split('|')[j];
		}
		return currentMissionIds;
	}

	#region Language Data
	public static void SaveLanguage(LocalizedStringsList.Lang _language)
	{
		// Language and the options below use global keys that are shared by every profile. The
		// language is kept as the enum's int value.
		PlayerPrefs.SetInt(PLAYER_PREFS_SAVE_KEY_CURRENT_LANGUAGE, (int)_language);
	}

	public static int LoadLanguage()
	{
		// Returns the raw int, 0 when unset, for the caller to cast back to the enum.
		return PlayerPrefs.GetInt(PLAYER_PREFS_SAVE_KEY_CURRENT_LANGUAGE, 0);
	}
	#endregion

	public static void SaveOptions()
	{
		PlayerPrefs.SetFloat("Options_Volume_Music", MainControl.volume_Music);
		PlayerPrefs.SetFloat("Options_Volume_SFX", MainControl.volume_SFX);
		PlayerPrefs.SetFloat("Options_Mouse_Sensitivity", MainControl.mouse_Sensitivity);
	}

	/// <summary>
	/// The defaults apply only until SaveOptions has run: full volume for both channels and
	/// sensitivity 0.5.
	/// </summary>
	public static void LoadOptions()
	{
		MainControl.volume_Music = PlayerPrefs.GetFloat("Options_Volume_Music", 1.0f);
		MainControl.volume_SFX = PlayerPrefs.GetFloat("Options_Volume_SFX", 1.0f);
		MainControl.mouse_Sensitivity = PlayerPrefs.GetFloat("Options_Mouse_Sensitivity", 0.5f);
	}

	public static void SaveTutorialSettings(int profileId, bool tutorialDone)
	{
		int tutorialSaveValue = tutorialDone ? 1 : 0;
		// The tutorial flag is per profile, not per save slot: "Profile_<id>_TutorialDone".
		// LoadTutorialSettings reads an absent key as not done.
		PlayerPrefs.SetInt(PLAYER_PREFS_SAVE_KEY_PROFILE + "_" + profileId + "_" + PLAYER_PREFS_SAVE_KEY_TUTORIAL, tutorialSaveValue);
	}

	public static bool LoadTutorialSettings(int profileId)
	{
		int tutorialSaveValue = PlayerPrefs.GetInt(PLAYER_PREFS_SAVE_KEY_PROFILE + "_" + profileId + "_" + PLAYER_PREFS_SAVE_KEY_TUTORIAL, 0);

		return tutorialSaveValue == 1;
	}
}
