/*
 * Moves the camera object between level platforms. On a new game it snaps to a fixed offset from
 * the level's parent. On the next level it waits one second, then animates there in world space
 * over Constants.flyTime. On game over it detaches its first child and shakes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Drone : MonoBehaviour
{
    public static Drone instance;

    public AnimationCurve flyby;

    public GameObject camera;

     private Level _level;

    /// <summary>
    /// 2.9 up and 2.3 back from the parent of the level's transform.
    /// </summary>
    private static Vector3 FlyOffset = new Vector3(0, 2.9f,-2.3f);

    void Awake() {
        instance= this;
    }

    void Start()
    {
        GameController.instance.onNewGame += handleNewGame;
        GameController.instance.onNextLevel += handleNextLevel;
        GameController.instance.onGameOver += handleGameOver;
    }

    void handleNewGame(Level level) {
        _level = level;
        camera.transform.position = _level.transform.parent.position + FlyOffset;
    }

    void handleNextLevel(Level level) {
        _level = level;
        Moves.instance.executeWithDelay(flyToLevel, 1f);
    }

    void handleGameOver() {
        // SetParent keeps the child's world position by default, so after this the child no longer
        // follows the camera's shake.
        camera.transform.GetChild(0).SetParent(camera.transform.parent);
        StartCoroutine(shake());
    }

    void flyToLevel() {

        Move m = new Move(camera);
        m.obj.endPosition = _level.transform.parent.position + FlyOffset;
        m.animTime = Constants.flyTime;
        m.moveType = MoveType.WORLD;
        m.run();
    }

    IEnumerator shake() {
        float animTime = 0.5f;
        float t = 0;
        Quaternion start = camera.transform.localRotation;

        while(t <= animTime) {
            yield return null;
            t += Time.deltaTime;
            // Three full sine cycles over 0.5 s (t/animTime·2π·3) with amplitude 0.01; the saved
            // rotation is restored afterwards to remove any drift left when the loop stops.
            camera.transform.RotateAround(camera.transform.forward, Mathf.Sin(t/animTime * Mathf.PI * 2 * 3)* 0.01f);
        }
        camera.transform.localRotation = start;
    }
}
