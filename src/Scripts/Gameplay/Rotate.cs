using UnityEngine;

public class Rotate : MonoBehaviour {
    private float _time;

    // Update is called once per frame
    void Update () {
        _time += Time.deltaTime;
        // Overwrites localPosition each frame, bobbing ±1 unit with a period of about 6.28
        // seconds.
        transform.localPosition = Mathf.Sin(_time)*Vector3.up;
    }
}
