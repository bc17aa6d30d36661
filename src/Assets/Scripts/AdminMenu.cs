/*
 * Debug tools that only show when the static Admin flag is set. While it is set, Update writes the
 * frame rate and the T key puts the main camera back to a preset view. Values typed into
 * InputFieldObject fields arrive through the static OnValueUpdated event, and their keys pick
 * which camera property to change live. The level button saves the typed level and reloads the
 * Game scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AdminMenu : MonoBehaviour
{
    #region Singleton

    public static AdminMenu Instance;
    public static bool Admin;
    public GameObject hiddenButton;
    #endregion

    public GameObject adminPopup;

    public Text fps;

    public InputField levelNo;

    /// <summary>
    /// Preset that T applies: field of view 40.5, pitch 55 degrees about x, local height 2.8 and
    /// local z -2.3.
    /// </summary>
    private const float fow = 40.5f, angle = 55,
        height = 2.8f, distance = -2.3f;

    private void Awake()
    {
        Instance = this;

        if (AdminMenu.Admin)
        {
            hiddenButton.SetActive(true);
            fps.gameObject.SetActive(true);
        }
        else {
            hiddenButton.SetActive(false);
            fps.gameObject.SetActive(false);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        InputFieldObject.OnValueUpdated += handleValueChanged;
    }

    // Update is called once per frame
    void Update()
    {
        if (Admin)
        {
            // Frame rate estimated from the last frame only, for example a deltaTime of 0.0166
            // shows "60".
            fps.text = (1f/Time.deltaTime).ToString("F0");

            if(Input.GetKeyDown(KeyCode.T)){
                Camera.main.fieldOfView = fow;
                Camera.main.transform.localRotation = Quaternion.Euler(Vector3.right * angle);
                Camera.main.transform.localPosition = (Vector3.up * height + Vector3.forward * distance);
            } 
        }
    }


    /// <summary>
    /// Admin buttons
    /// </summary>

    public void testInterstitial() {
        AdManager.instance.ShowTestInterstitial();
    }

    public void testRewarded() {
        AdManager.instance.showRewarded(null);  
    }

    public void toggleAdminPopup(){
        adminPopup.SetActive(!adminPopup.activeSelf);
    }

    public void onLevelClicked(){
        // The typed level is one-based and is stored zero-based, so "5" becomes 4; int.Parse
        // throws on empty or non-numeric text, and nothing here catches it.
        int l = int.Parse(levelNo.text)-1;
        GameConfig.LevelToOpen = l;
        // LevelIndex is reset so the reloaded scene begins at the first platform of that level.
        GameConfig.LevelIndex = 0;
        PlayerPrefsManager.SetLevel(l);
        SceneManager.LoadScene("Game");
    }

    private void handleValueChanged(string key, string value) {

        try
        {
            // Bad text makes float.Parse throw, and the empty catch swallows it, so the camera
            // stays as it was; a key matching none of the four names also changes nothing.
            float f = float.Parse(value);

            if(key == "fow") {
                Camera.main.fieldOfView = f;
                Camera.main.farClipPlane = 100;
            }

            if(key == "angle"){
                Camera.main.transform.localRotation = Quaternion.Euler(Vector3.right * f);
                Camera.main.farClipPlane = 100;
            }

            if(key == "height")
            {
                // The world position is recorded before the local change and the difference is
                // taken after it, and the first child is moved back by that difference so it keeps
                // its world place; if the camera rises 0.5, the child drops 0.5.
                Vector3 d = Camera.main.transform.position;
                Vector3 lp = Camera.main.transform.localPosition;
                lp.y = f;
                Camera.main.transform.localPosition =lp;
                d = Camera.main.transform.position - d;
                Camera.main.transform.GetChild(0).transform.position -= d;
                Camera.main.farClipPlane = 100;                    
            }

            if(key == "distance")
            {
                Vector3 d = Camera.main.transform.position;
                Vector3 lp = Camera.main.transform.localPosition;
                lp.z = f;
                Camera.main.transform.localPosition = lp;
                d = Camera.main.transform.position - d;
                Camera.main.transform.GetChild(0).transform.position -= d;
                Camera.main.farClipPlane = 100;                    
            }
        }
        catch (Exception)
        {
        }
    }
}
