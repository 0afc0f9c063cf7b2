/*
 * Keeps the player's money, checks walking input each frame to loop a footstep sound, and, when
 * showGUI is set, draws buttons that lock or unlock two airplane types and add or remove money
 * through MainControl. Update returns early while MainControl.FREEZE_PLAYER is set, so the step
 * audio is neither started nor stopped while frozen. The airplane toggles read and write
 * MainControl.currentUnlockedAirplanes and then call ConfigureGates on the current island so its
 * gates match the new state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Character_Base : MonoBehaviour {

	public float money;

	public float walkSpeed = 5.0f;

	public bool isWalking;

	public MainControl mainControl;

	public AirplaneControl currentAirplane;

	public List<InteractMission> currentMissions = new List<InteractMission>();

	public Camera m_camera;

	public NewMouseLook m_mouseLook;

	public AudioSource audioSource_Steps;

	public float stepSpeed = 1.0f;

	private bool onStep;

	private bool showGUI;

	// Use this for initialization
	void Start () {

		// The camera starts disabled, and nothing in this class turns it back on.
		m_camera.enabled = false;
	
	}
	
	// Update is called once per frame
	void Update () {

        // While frozen, isWalking keeps whatever value it had in the last unfrozen frame.
        if (MainControl.FREEZE_PLAYER)
            return;
	
		isWalking = false;

		// Any nonzero value on either axis counts as walking, including small analog values.
		if( Input.GetAxis("HorizontalFPS") != 0 || Input.GetAxis("Vertical") != 0 ) {
			isWalking = true;
		}
			
		if(isWalking) {
			
			// The isPlaying check stops the looped step clip from restarting every frame. The else
			// branch stops it at once when both axes read zero.
			if(!audioSource_Steps.isPlaying) {
				mainControl.soundManager.PlaySoundFromAudioSource(audioSource_Steps, mainControl.sfx_steps, true);
			}
			
		} else {
			
			audioSource_Steps.Stop();
		}
	}

	IEnumerator PlayStepSound() {
		if(onStep) yield break;
		
		onStep = true;
		
		mainControl.soundManager.PlaySoundFromAudioSource(audioSource_Steps, mainControl.sfx_steps, true);
		
		// onStep stays true for the clip length minus stepSpeed. For example, a 1.5 s clip with
		// stepSpeed 1.0 blocks repeat calls for 0.5 s, and any call made in that time exits at
		// once.
		yield return new WaitForSeconds(mainControl.sfx_steps.length - stepSpeed);
		
		onStep = false;
	}

	void OnGUI() {

		if(showGUI == false)
			return;

		// Index 1 of currentUnlockedAirplanes is the Cessna slot, and a value of 1 means unlocked.
		// Pressing the button flips the state.
		if(GUI.Button(new Rect(Screen.width / 2 - 150, 35, 325, 35)
		              , ("CHASSNY " + ((mainControl.currentUnlockedAirplanes[1] == 1) ? "UNLOCKED!" : "LOCKED")))) {
			
			if(mainControl.currentUnlockedAirplanes[1] == 1)
				mainControl.LockAirplane(AirplaneControl.AirplaneType.Cessna);
			else
				mainControl.UnlockAirplane(AirplaneControl.AirplaneType.Cessna);
			
			mainControl.currentIsland.ConfigureGates();
		}
		
		// Index 2 is the Bonanza slot, with the same toggle.
		if(GUI.Button(new Rect(Screen.width / 2 - 150, 70, 325, 35)
		              , ("ANONZA " + ((mainControl.currentUnlockedAirplanes[2] == 1) ? "UNLOCKED!" : "LOCKED")))) {
			
			if(mainControl.currentUnlockedAirplanes[2] == 1)
				mainControl.LockAirplane(AirplaneControl.AirplaneType.Bonanza);
			else
				mainControl.UnlockAirplane(AirplaneControl.AirplaneType.Bonanza);
			
			mainControl.currentIsland.ConfigureGates();
		}

		GUI.Box(new Rect((Screen.width / 2) - 150, 105, 325, 35), "MONEY: " + money);
		
		if(GUI.Button(new Rect((Screen.width / 2) - 175, 105, 25, 35), "-")) {
			// The button does nothing unless money is strictly above 10000, so a balance of
			// exactly 10000 is left alone.
			if(money > 10000)
				mainControl.RemovePlayerMoney(10000.0f);
		}
		
		if(GUI.Button(new Rect((Screen.width / 2) + 175, 105, 25, 35), "+")) {
			mainControl.AddPlayerMoney(10000.0f);
		}
	}
}
