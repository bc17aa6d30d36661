using System.Collections;
using UnityEngine;

public enum MoveType
{
    WORLD,
    LOCAL
}

public class Moves : MonoBehaviour
{
    public static Moves instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// runs f on the next frame.
    /// </summary>
    public void executeWithDelay(NoParameterDelegate f)
    {
        StartCoroutine(delayed(f, null));
    }

    public void executeWithDelay(NoParameterDelegate f, float seconds)
    {
        StartCoroutine(delayed(f, new WaitForSeconds(seconds)));
    }

    IEnumerator delayed(NoParameterDelegate f, WaitForSeconds wait)
    {
        yield return wait;
        f();
    }
}

/// <summary>
/// moves a game object from where it stands to obj's end position over animTime seconds, then calls callback.
/// </summary>
public class Move
{
    public class Target
    {
        public Vector3 endPosition, endLocalPosition;
    }

    public GameObject gameObject;
    public Target obj = new Target();
    public float animTime;
    public MoveType moveType;
    public bool resetStartValues;
    public NoParameterDelegate callback;

    private Vector3 _startPosition, _startLocalPosition;

    public Move(GameObject gameObject)
    {
        this.gameObject = gameObject;
        takeStartValues();
        obj.endPosition = _startPosition;
        obj.endLocalPosition = _startLocalPosition;
    }

    public void start()
    {
        run();
    }

    public void run()
    {
        if (resetStartValues)
            takeStartValues();

        Moves.instance.StartCoroutine(animate());
    }

    void takeStartValues()
    {
        _startPosition = gameObject.transform.position;
        _startLocalPosition = gameObject.transform.localPosition;
    }

    IEnumerator animate()
    {
        for (float t = 0; t < animTime; t += Time.deltaTime)
        {
            place(t / animTime);
            yield return null;
        }

        place(1f);

        if (callback != null)
            callback();
    }

    void place(float ratio)
    {
        if (moveType == MoveType.WORLD)
            gameObject.transform.position = Vector3.Lerp(_startPosition, obj.endPosition, ratio);
        else
            gameObject.transform.localPosition = Vector3.Lerp(_startLocalPosition, obj.endLocalPosition, ratio);
    }
}
