/*
 * Passes both the new-game and next-level signals from GameController to one handler. That handler
 * opens the gate of the previous level's platform, stores the new level and forwards it to
 * onNewLevel subscribers.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    public static AnimationController Instance;

    public SendLevel onNewLevel;
    public SendLevel onNextLevel;
    Level _level;

    void Awake() {
        Instance = this;
    }

    void Start()
    {
        GameController.instance.onNewGame += handleNewGame;
        GameController.instance.onNextLevel += handleNewGame;
    }

    void handleNewGame(Level level) {

        // On the first call no level is stored yet, so no gate opens.
        if (_level != null)
        {
            _level.platform.openGate();
        }
        _level = level;

        if(onNewLevel != null)
        onNewLevel(level);
    }

  
}
