using UnityEngine;

public class Timer : MonoBehaviour
{
    public static Timer Instance;

    /// <summary>
    /// called every frame with the seconds elapsed, until the total.
    /// </summary>
    public System.Action<float> onTick;

    private float _total, _elapsed;
    private bool _running;

    void Awake()
    {
        Instance = this;
    }

    public void startTimer(float total)
    {
        _total = total;
        _elapsed = 0;
        _running = true;
    }

    void Update()
    {
        if (!_running)
            return;

        _elapsed += Time.deltaTime;
        if (_elapsed >= _total)
        {
            _elapsed = _total;
            _running = false;
        }

        if (onTick != null)
            onTick(_elapsed);
    }
}
