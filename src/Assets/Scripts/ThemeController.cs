/*
 * Persists across scenes and reads a theme set from Firebase remote values. It picks a random
 * theme on the first start and on the next start after a game win. The chosen colors are written
 * into shared materials, and GetMaterial hands them out by ObjectColor.
 */
using static UnityEngine.Mathf;
using UnityEngine;

public class ThemeController : MonoBehaviour
{
    public static ThemeController Instance;
    /// <summary>
    /// Static, so the last pick survives scene reloads; it is passed to GetRandom with each new
    /// pick.
    /// </summary>
    private static int ThemeIndex = -1;

   /// <summary>
   /// Static, so a win flagged before a scene reload makes the next Start choose a new theme.
   /// </summary>
   static bool _needRefresh = true;
    public System.Action onThemeChanged;

    //Materials
    public Material water;
    public Material[] objectMaterials;

    Theme _theme;

   string[] _themes;

    void Awake()
    {
        Instance = this;

        ParseFirebaseColors();

        DontDestroyOnLoad(this.gameObject);

    }

    // Start is called before the first frame update
    void Start()
    {
        if(_needRefresh) {
            randomTheme();
            _needRefresh = false;
        }
        GameController.instance.onGameWin += handleGameWin;
        GameController.instance.onNewGame += handleNewGame;
    }

    void handleGameWin() {
        _needRefresh = true;
    }

    void handleNewGame(Level level) {
    }

   

    void ParseFirebaseColors() {

        string key;

        try
        {
            key = FirebaseManager.GetValue("chosen_theme_set");
            
            string val = FirebaseManager.GetValue($"theme_set_{key}");
            // The set value is a comma-separated list of theme keys; any exception, including a
            // null value failing Split, falls back to keys 01 to 05.
            _themes = val.Split(',');
        }
        catch(System.Exception) {
            _themes = "01,02,03,04,05".Split(',');
        }
      

        
    }

    void randomTheme() {
        

        ThemeIndex = ArrayExtentions.GetRandom(0, _themes.Length, ThemeIndex);

        string key = _themes[ThemeIndex];
        
        string data;

        try
        {
            // Any exception falls back to the default palette, and Theme itself also replaces
            // strings with fewer than five colors.
            data = FirebaseManager.GetValue($"theme_{key}");
        }
        catch (System.Exception) {
            data = "#ffffff,#ff1c7d,#ffc301,#fff310,#7cc8ff";
        }

        _theme = new Theme(data);

        setMaterialColors();
    }

    void setMaterialColors() {
        // Slot order is kill, save, dark, light, door, water, hole; GetMaterial indexes by
        // (int)ObjectColor, so the enum values must match these slots.
        objectMaterials[0].color = _theme.killColor;
        objectMaterials[1].color = _theme.saveColor;
        objectMaterials[2].color = _theme.darkColor;
        objectMaterials[3].color = _theme.lightColor;
        objectMaterials[4].color = _theme.doorColor;
        objectMaterials[5].color = _theme.waterColor;
        objectMaterials[6].color = _theme.holeColor;
        water.color = _theme.waterColor;
    }

    void changeTheme() {
        Debug.Log("change theme");
        randomTheme();

        if(onThemeChanged!=null)
        onThemeChanged();
    }

    public Material GetMaterial(ObjectColor color) {
        return objectMaterials[(int)color];
    }

    
}
