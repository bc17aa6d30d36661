using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class GameController : MonoBehaviour
{
    #region Singleton

    public static GameController instance;

    public Action onGameStarted;
    public Action onGameWin;
    public Action onGameOver;

    public SendLevel onNewGame;
    public SendLevel onNextLevel;

    public SendGameObject onObjectFallen;

    static public int count = 0, LevelCount;

    public ParticleSystem confetti;

    // Prefabs
    public GameObject splashPrefab, platformPrefab;

    public GameObject[] levelPrefabs;

    public Transform platformHolder;

    public ObjectDetector detector;

    #endregion


    public GameObject[] levels;

    private const float LevelGap = 14.174f;

    static float lastParticle = 0;

    string _levelString;

    private string[] levelNames;

    Level _level;

    Dictionary<string, GameObject> _levelData;
    private Pool _pool;
    private bool _newGame;

    private bool _splash;

    void Awake()
    {
        instance = this;

        GC.Collect();

        _levelData = new Dictionary<string, GameObject>();

        _newGame = true;

        _pool = new Pool(splashPrefab);
        _pool.template = splashPrefab;
        _pool.max = 20;
    }

    // Start is called before the first frame update
    void Start()
    {
        _levelString = GameData.instance.getLevelData(GameConfig.LevelToOpen);

        foreach (var prefab in levelPrefabs)
        {
            _levelData.Add(prefab.name, prefab);
        }

        LevelCount = _levelData.Count;

        buildLevels();

        startLevel();

        detector.onObjectTriggerEnter += objectFallen;
        string val = FirebaseManager.GetValue("splash_anim");
        _splash = (val == "1");

        #if UNITY_EDITOR
        Debug.Log($"Splash animations are set to {_splash} from Firebase");
        #endif
        AdManager.instance.showInterstitial();
    }

    public void startLevel() {
        _level = levels[GameConfig.LevelIndex].GetComponent<Level>();

        if(_newGame)
        Destroy(_level.platform.balls);

        Moves.instance.executeWithDelay(sendGameSignal);

        _level.index = GameConfig.LevelIndex;
        _level.enableLevel();
    }

    void sendGameSignal() {
        if (_newGame)
        {
            if(onNewGame != null)
                onNewGame(_level);
        }else
        {
            if(onNextLevel != null)
                onNextLevel(_level);
        }

        _newGame = false;
    }
    
    public void startGame() {
        if(onGameStarted != null)
        onGameStarted();
    }

    void gameOver() {
        detector.onObjectTriggerEnter = null;
        if(onGameOver!= null)
            onGameOver();
    }

    public void levelWin() {

        FirebaseManager.LogEvent("level_"+levelNames[GameConfig.LevelIndex]+"_completed", "", "0");

        #if UNITY_EDITOR
        Debug.Log("level win");
        #endif
        GameConfig.LevelIndex++;

        
        Moves.instance.executeWithDelay(startLevel);

        detector.onObjectTriggerEnter = null;
        Moves.instance.executeWithDelay(enableFall, 1.8f);
    }

    void gameWin() {
        Debug.Log("game win");

        GameConfig.LevelToOpen++;
        PlayerPrefsManager.OnLevelEnd(GameConfig.LevelToOpen);

        GameConfig.LevelIndex = 0;

        confetti.Play();
        detector.onObjectTriggerEnter = null;
        if(onGameWin != null)
        onGameWin();
    }

    void enableFall() {
        detector.onObjectTriggerEnter += objectFallen;
    }

    public void continueGame() {
        SceneManager.LoadScene("Game");
    }

    public void skipLevel() {

        #if UNITY_EDITOR
        Debug.Log("skip level");
        #endif

        GameConfig.LevelIndex = 0;
        GameConfig.LevelToOpen++;
        PlayerPrefsManager.OnLevelEnd(GameConfig.LevelToOpen);
        SceneManager.LoadScene("Game");
    }

    public void restartGame() {
        GameConfig.LevelIndex = 0;

        SceneManager.LoadScene("Game");
    }

    void buildLevels() {
        
        levelNames = _levelString.Split(',');
        int index = 0;
        count = 0;
        levels = new GameObject[levelNames.Length];
        foreach (var name in levelNames)
        { 
            TextAsset asset = Resources.Load<TextAsset>($"Levels/{name}");

            if(asset == null) {
                asset = Resources.Load<TextAsset>($"Levels/{UnityEngine.Random.Range(6,41)}");
            }

            GameObject l = Instantiate(platformPrefab, platformHolder);
            l.ResetTransform();
            l.transform.localPosition += Vector3.forward * index * LevelGap;

            Platform p = l.GetComponent<Platform>();
            p.level.GenerateLevelWithCSV(asset.text);
            p.level.platform = p;

            if(index == 0) {
                p.setStart();
            }

            if(index +1 == levelNames.Length){
                p.setEnd();
            }

            if(levelNames.Length ==1) {
                p.setAlone();
            }

            levels[index] = p.level.gameObject;
            index++;
            count++;
        }
    }
}
