/*
 * Sets up the scene for the level saved in PrefsManager. It enables that level's intro, hides the
 * other level objects, moves the player to the matching spawn point and selects the saved weapon.
 * One CurrentLevel index is shared by all members and indexes Levels, HudSystem and
 * Playerpositions in parallel, so those arrays must line up. While enabled, event handlers show
 * the level's HUD when the objective is dismissed and hide it when the player dies. showStatments
 * fills in the texts for levels 0 to 9 and types the objective one letter at a time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelManger : MonoBehaviour {
	public static LevelManger instance;
	public GameObject [] Levels;
	public int [] reward;
	public GameObject[] HudSystem;
	public GameObject selectPlayer;
	public GameObject[] Playerpositions;
	public GameObject timeoff;
	public GameObject [] guns;
	public GameObject Fpsweapon;
	public Text showstatment;
	public Text successStatment;
	public Text failStatment;
	public AudioClip ticksound;
	int CurrentLevel;
	int counter;
	public string ObjectiveStatments = "Start with light driving training and finish the task .";
	/// <summary>
	/// Each subscription here is removed in OnDisable, so a disabled or destroyed manager is no
	/// longer called by these static events.
	/// </summary>
	void OnEnable()
	{
		// game manager subscribe to these event
		UIManagerObject.OnObjectiveDisable += OnHudStstem;
		FPSPlayer.OnPlayerDied+=PlayerDied;
	}
	
	void OnDisable()
	{
		// game manager subscribe to these event
		UIManagerObject.OnObjectiveDisable -= OnHudStstem;
		FPSPlayer.OnPlayerDied-=PlayerDied;
	}
	public void PlayerDied()
	{
		HudSystem[CurrentLevel].SetActive(false);
		
		
	}
	// Use this for initialization
	void Start () {
		instance = this;
		// The stored level is 1-based, and subtracting 1 gives the array index; for example, saved
		// level 3 selects index 2 in Levels, HudSystem and Playerpositions.
		CurrentLevel = PrefsManager.GetCurrentLevel ()-1;
		for (int i = 0; i < Levels.Length; i++) {
			// The current level is left active and only its LevelIntro is enabled; every other
			// non-null level object is deactivated.
			if (i == CurrentLevel) {
				Levels [i].GetComponent<LevelIntro> ().enabled = true;
				
			}
			 else if(Levels[i] != null)  
			{
				Levels [i].SetActive (false);

			}
			
		
		
		}
		// The player takes the spawn point's world position but its local rotation.
		selectPlayer.transform.position=Playerpositions[CurrentLevel].transform.position;
		selectPlayer.transform.localRotation= Playerpositions[CurrentLevel].transform.localRotation;
		Debug.Log (PrefsManager.GetSelectedDogValue());
		Debug.Log ("Selected Dog is "+PrefsManager.GetSelectedDogValue());
		// The weapon choice comes from the same saved value that is logged above.
		Fpsweapon.GetComponent<PlayerWeapons> ().SelectMyWeapon(PrefsManager.GetSelectedDogValue());
		
		
	}
	/// <summary>
	/// Only indexes 0 to 9 have texts; for any other level nothing is set and no typing starts.
	/// </summary>
	public void showStatments()
	{
		
		if (CurrentLevel == 0) {
			ObjectiveStatments = "Start with light driving training and finish the task .";
			successStatment.text = "Good! Next task is an interesting one .";
			failStatment.text = "Let’s start again.";
			StartCoroutine (TextSteps ());
		
		}
		if (CurrentLevel == 1) {
			ObjectiveStatments = "Learn to attach the tractor to other vehicles and take it to the destination point.";
			successStatment.text = "Let’s see how you work under time pressure.";
			failStatment.text = " Begin again with more skills";
			StartCoroutine (TextSteps ());
		
		}
		if (CurrentLevel == 2) {
			ObjectiveStatments = "Cover the path with time limitations, sometimes you have to work in less time .";
			successStatment.text = "Good job! This journey is not going to be smooth always.";
			failStatment.text = "This is just a start, you can do it ";
			StartCoroutine (TextSteps ());
		
		}
		if (CurrentLevel == 3) {
			ObjectiveStatments = "Train yourself with real bumps of the off road tracks and you are ready for the job.";
			successStatment.text = "Fantastic! Look out for big trouble coming your way.";
			failStatment.text = "Try hard to win every challenge";
			StartCoroutine (TextSteps ());
		
		}
		if (CurrentLevel == 4) {
			ObjectiveStatments = "Find a way to finish your path in these intense tracks";
			successStatment.text = "Great work! But wait! There’s more.";
			failStatment.text = "There is still time, do it ";
			StartCoroutine (TextSteps ());
		
		}
		if (CurrentLevel == 5) {
			ObjectiveStatments = "Look out for sudden hurdles and drive smoothly .";		
			successStatment.text = "Get ready for the new challenge and see how you tackle it ";
			failStatment.text = "Try again and try hard";
			StartCoroutine (TextSteps ());
		
		}
		if (CurrentLevel == 6) {
			ObjectiveStatments = "With reverse drive attach the vehicle and end the task quickly .";		
			successStatment.text = "Great Work! Try other vehicles as well, enjoy the luxurious Offroad rides .";
			failStatment.text = "Try keeping a steady hand while driving ";
			StartCoroutine (TextSteps ());
		
		}
		if (CurrentLevel == 7) {
			ObjectiveStatments = "Start the journey and reach a point, attach the vehicle and reach the final place before you lose your job .";
		
			successStatment.text = "There is more stuff to be transported, work on that.";
			failStatment.text = "Get used to these tracks and try again ";
			StartCoroutine (TextSteps ());
		
		}
		if (CurrentLevel == 8) {
			ObjectiveStatments = "Quick, return to the boss and get his luggage to the end of road.";		
			successStatment.text = "Show great driving skills in upcoming challenges .";
			failStatment.text = "You can do it, there is still time so try again";
			StartCoroutine (TextSteps ());
		
		}
		if (CurrentLevel == 9) {
			ObjectiveStatments = "You are facing drastic hurdles and weather conditions at this time of your job. Keep a steady hand on your vehicle.";		
			successStatment.text = "Get experience of new dangers and challenges coming your way.";
			failStatment.text = "This is not the easiest but it can be done";
			StartCoroutine (TextSteps ());
		
		}
		
	}
	public IEnumerator TextSteps()
	{
		
		// Letters are added to whatever showstatment already holds, since the text is not cleared
		// here. At 0.05 s per letter, a 50-letter objective takes about 2.5 s of real time, with
		// one tick sound after each letter.
		var str = ObjectiveStatments;
		
		foreach(char letter in str.ToCharArray()) 
		{
			
			showstatment.text += letter; 
			// Waits on unscaled time, so the typing goes on even while Time.timeScale is 0.
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.05f)); 
			GetComponent<AudioSource>().PlayOneShot(ticksound);	
		}
		}
		
	public static class CoroutineUtil
	{
		/// <summary>
		/// Yields one frame at a time until realtimeSinceStartup passes start plus time; unlike
		/// WaitForSeconds, this clock is not affected by Time.timeScale.
		/// </summary>
		public static IEnumerator WaitForRealSeconds(float time)
		{
			float start = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < start + time)
			{
				yield return null;
			}
		}
	}
	/// <summary>
	/// Raised by UIManagerObject.OnObjectiveDisable; PlayerDied reverses it.
	/// </summary>
	public void OnHudStstem()
	{
		HudSystem[CurrentLevel].SetActive (true);
	}
}
