using UnityEngine;

public class DevelopmentHelper : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        #if UNITY_EDITOR

        FirebaseManager.LogEvent("Game scene begins", "omg omg", "omg omg");
        #endif
    }
}
