using UnityEngine;

public class GameManager : MonoBehaviour {

    public static GameManager instance;             //static instance of the gameManager
    public static int levelNumber = 1;              //keeps tracks of the number of level played
    public static int spiderNumber = 1;             //indicates the number of spiders in a level
    public static int achievementsLevel;            //the level last added to the achievements
    public static bool hasGameStarted;              //help determine if the game is already on play
    public static bool isFxOn = true;               //responsible for determining sound status
    public static bool spiderHit;                   //helps determine if the hand is colliding with the spider
    public static bool spiderSquashed;              //indicates if the spider was smashed

    public static game_States currentGameState;

    public enum game_States
        { gameStarted, gamePlaying, gameOver }


    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            LoadData();
#if UNITY_ANDROID
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
#elif UNITY_IOS
            Screen.sleepTimeout = SleepTimeout.NeverSleep; 
#endif
        }
        else if(this != instance)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start () {
        currentGameState = game_States.gameStarted;
        GPGSManager.Instance.TrySilentSignIn();
    }

    void OnDisable()
    {
        SaveData();
    }

    void LoadData()
    {
        isFxOn = CryptoPlayerPrefsX.GetBool("FxStatus", true);
        levelNumber = CryptoPlayerPrefs.GetInt("LevelNumber", 1);
        achievementsLevel = CryptoPlayerPrefs.GetInt("AchievementsLevel", 0);
    }

    void SaveData()
    {
        CryptoPlayerPrefsX.SetBool("FxStatus", isFxOn);
        CryptoPlayerPrefs.SetInt("LevelNumber", levelNumber);
        CryptoPlayerPrefs.SetInt("AchievementsLevel", achievementsLevel);
        CryptoPlayerPrefs.Save();
    }

    public static void IncreaseLevelCount()
    {
        levelNumber += 1;
    }

    public static void ResetSpiderNumber()
    {
        spiderNumber = levelNumber;
    }

    public static void ReduceSpiderCount()
    {
        spiderNumber -= 1;
    }

    public static void ClearPrefs()
    {
        CryptoPlayerPrefs.DeleteAll();
    }
}
