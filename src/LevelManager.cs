/*
 * Drives the in-game interface. It publishes itself as a static instance, shows the level and
 * spider counters from GameManager, toggles menu panels and button groups, and pauses the game
 * while the exit panel is open. It also shows a game-over look and shares a screenshot through a
 * coroutine. Start resets the spider count before the first display.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class LevelManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Start; before that it holds null or whatever an earlier instance set.
	/// </summary>
	public static LevelManager instance;

	public Text levelNumber;
	public Text spiderNumber;
	public GameObject exitPanel;
	public Camera gameCamera;
	public GameObject fire;
	public SpriteRenderer pumkinRenderer;
	public Sprite gameOverPumpkin;
	public GameObject helpPanel;
	public GameObject creditsPanel;

	public GameObject fxButton;
	public Toggle fxToggle;
	public GameObject shareButton;
	public GameObject helpButton;

	public GameObject leaderboardButton;
	public GameObject achievementsButton;

	/// <summary>
	/// Kept between shares so the previous capture can be destroyed before a new one is made.
	/// </summary>
	private Texture2D shareTexture;


	void Start () {
		instance = this;
		// The count is reset before it is shown, so the label starts from GameManager's reset
		// value.
		GameManager.ResetSpiderNumber ();
		SetSpiderNumber ();
		SetLevelNumber ();
	}

	void Update(){
		// Escape closes the first open panel in the order exit, help, credits; if none is open, it
		// opens the exit panel and pauses.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(exitPanel.activeSelf){
				exitPanel.SetActive(false);
				// Only the exit panel pauses, so only closing it restores time; help and credits
				// close without touching timeScale.
				Time.timeScale = 1f;
			}else if(helpPanel.activeSelf){
				helpPanel.SetActive(false);
			}else if(creditsPanel.activeSelf){
				creditsPanel.SetActive(false);
			}else{
				exitPanel.SetActive(true);
				Time.timeScale = 0f;
			}
		}
	}

	public void SetSpiderNumber() {
		
		// Concatenating with the empty string turns the number into plain digits, so 7 shows as 7.
		spiderNumber.text = string.Empty + GameManager.spiderNumber;
		
	}
	
	
	public void SetLevelNumber() {
		
		levelNumber.text = "Level: " + GameManager.levelNumber;
		
	}

	/// <summary>
	/// Reloads scene index 1, the same scene the splash screen opens, which restarts play from a
	/// fresh scene.
	/// </summary>
	public void ReloadLevel(){
		Application.LoadLevel(1);
	}

	public void ExitGame(){
		Application.Quit ();
	}

	public void ShowGameOverAnimation(){
		// Nothing in this class undoes these three changes; reloading the scene restores the
		// scene's own values.
		gameCamera.backgroundColor = new Color (219 / 255f, 82 / 255f, 59 / 255f);
		pumkinRenderer.sprite = gameOverPumpkin;
		fire.SetActive (true);
	}

	public void RateMe() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.sysalio.popspider");
	}
	
	public void MoreGames() {
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Digital+Elixir");
	}

	public void ResetTimeScale() {
		Time.timeScale = 1f;
	}

	/// <summary>
	/// The fx button's visibility stands for the whole settings group: if hidden, all three are
	/// shown and the toggle is synced with the stored setting; otherwise all three are hidden.
	/// </summary>
	public void SettingsButtonPressed(){
		if (!fxButton.activeSelf) {
			fxButton.SetActive (true);
			shareButton.SetActive (true);
			helpButton.SetActive (true);
			SetFxValue ();
		} else {
			fxButton.SetActive (false);
			shareButton.SetActive (false);
			helpButton.SetActive (false);
		}
	}

	public void GooglePlayGamesPressed(){
		if (!leaderboardButton.activeSelf) {
			leaderboardButton.SetActive (true);
			achievementsButton.SetActive (true);
		} else {
			leaderboardButton.SetActive (false);
			achievementsButton.SetActive (false);
		}
	}

	/// <summary>
	/// Flips GameManager.isFxOn and mutes audio when effects turn off or unmutes when they turn on,
	/// keeping the flag and the audio state in step.
	/// </summary>
	public void ChangeFxStatus(){
		if (GameManager.isFxOn) {
			GameManager.isFxOn = false;
			AudioManager.instance.ChangeMute(true);
		} else {
			GameManager.isFxOn = true;
			AudioManager.instance.ChangeMute(false);
		}
	}

	void SetFxValue(){
		fxToggle.isOn = GameManager.isFxOn;
	}

	public void ShareApp(){
		StartCoroutine (CaptureScreenshot ());
	}

	IEnumerator CaptureScreenshot(){
		// Waiting for the end of the frame lets ReadPixels copy the fully rendered frame.
		yield return new WaitForEndOfFrame ();
		// Destroying the last capture keeps repeated shares from piling up textures.
		if (shareTexture != null)
			Destroy (shareTexture);
		shareTexture = new Texture2D (Screen.width, Screen.height);
		shareTexture.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		shareTexture.Apply ();
		// The message includes the current level number, and the captured texture is attached.
		AndroidSocialGate.StartShareIntent ("Share 'Pop the Spider'", "I've reached Level " + GameManager.levelNumber + " on Pop the Spider. https://play.google.com/store/apps/details?id=com.sysalio.popspider", shareTexture, "");
	}

	public void ClearPrefs(){
		GameManager.ClearPrefs ();
	}

	public void ShowLeaderboard(){
		GPGSManager.Instance.ShowLeaderboard ();
	}

	public void ShowAchievements(){
		GPGSManager.Instance.ShowAchievements ();
	}

}
