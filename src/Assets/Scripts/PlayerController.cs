/*
 * Drives the hole across the current platform. A drag moves it on the horizontal plane, clamped to
 * the platform's limits. The first press in the lower half of the screen starts the game. The
 * gravity detector unfreezes bricks it touches and moves them from layers 9/10 to 12/13, and back
 * on exit. On the next level the hole slides to x 0 and then flies to the new platform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;
    public Transform hole;
    public Transform right;

    public Rigidbody rigidbody;

    public ObjectDetector gravityDetector;

    private Camera _cam;

    /// <summary>
    /// The hole sits this far before the level's z position.
    /// </summary>
    private const float Offset = 0.84144384f;

    private const float TouchConstant = 0.8f;
    private float _touchMultiplier = 1;

    Vector3 _lastPosition, _touch, _difference;

    private Level _level;
    private Transform _levelTransform;
    private Vector3 _direction;
    private bool _inputEnabled;
    private bool _gameStarted;
    private float _holeRange;
    private Queue _objectQueue;

    private static float Range = 0.5f;

    void Awake() {
        Instance = this;
        _objectQueue = new Queue();
        // Drag scale of 0.8 divided by screen height, for example about 0.000417 on a 1920-pixel
        // screen.
        _touchMultiplier = TouchConstant / Screen.height;
    }

    // Start is called before the first frame update
    void Start()
    {
        _cam = Camera.main;
        GameController.instance.onNewGame += handleNewGame;
        GameController.instance.onNextLevel += handleNextLevel;
        GameController.instance.onGameOver += handleGameOver;
    }

    // Update is called once per frame
    void Update()
    {
        checkTouch();
    }

    void handleObjectTouched(GameObject obj) {

        if(obj.layer == 9 || obj.layer == 10) {
            obj.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            // Layer 9 becomes 12 and 10 becomes 13, the layers GravityField keeps pulling;
            // handleObjectUnTouched reverses this on exit.
            obj.layer += 3;
            return;
        }
    }

    /// <summary>
    /// Unfreezes queued objects and shifts their layer, yielding after every ten so no more than
    /// ten are handled per frame.
    /// </summary>
    IEnumerator queue() {

        int iteration = 0;
        while(true){

            if(_objectQueue.Count > 0) {

                iteration++;

            GameObject obj = (GameObject)_objectQueue.Dequeue();
            obj.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            obj.layer = obj.layer +3;

            if(iteration == 10) {
                yield return null;
                iteration =0;
            }

            }
            else yield return null;
        }
    }
    
    void handleObjectUnTouched(GameObject obj) {

        if(obj.layer == 12||obj.layer ==13){
            obj.layer -= 3;
        }
    }

    void handleObjectStayedTouch(GameObject obj){

        Rigidbody r = obj.GetComponent<Rigidbody>();
        // Horizontal force along the direction from this transform to the body, scaled by frame
        // time; the body's own velocity then keeps only y, plus a small downward nudge.
        Vector3 velocity = r.position - this.transform.position;
               
                velocity.y = 0;

                r.AddForce(velocity.normalized * 10 * Time.deltaTime);

                velocity = r.velocity;
                velocity.x = 0;
                velocity.z = 0;
                velocity +=  Vector3.down * 0.2f * Time.deltaTime;
                
                r.velocity = velocity;

    }

    void handleNewGame(Level level) {
        _level = level;
        _levelTransform = _level.transform;
        calculateSizes();
        
        enableInput();

        Vector3 v = hole.transform.position;

        // Only z is aligned to the new level; x keeps its current value.
        v.z = (_level.transform.position.z - Offset);

        hole.transform.position = v;

        // Reset so the next lower-half press raises startGame again.
        _gameStarted = false;
    }

    void handleNextLevel(Level level) {
        _level = level;
        calculateSizes();
        slideToLevel();
    }

    void handleGameOver() {

        disableInput();
    }

    void handleNewLevel(Level level) {
        _level = level;
    }

    void calculateSizes () {
        // X distance from the hole to the right marker, used by the platform to work out how far
        // the hole may travel.
        _holeRange = (right.position - hole.position).x;
        _level.platform.calculateLimits(_holeRange);
    }

    void checkTouch() {

        if(!_inputEnabled)
            return;

        if(Input.GetMouseButtonDown(0)) {

            // A press in the upper half still moves the hole but does not start the game.
            if(!_gameStarted)
                if(Input.mousePosition.y <= Screen.height*0.5f) {
                GameController.instance.startGame();
                _gameStarted = true;
                }

            calculateTouch();
            // Storing the press point makes the first drag frame measure from here instead of an
            // older touch.
            _lastPosition = _touch;
        }
        else
        if(Input.GetMouseButton(0)){
            
            calculateTouch();

            _difference = _touch - _lastPosition;

            hole.localPosition += _difference * _touchMultiplier;
            _lastPosition = _touch;
            checkLimits();
        }

    }

    void calculateTouch() {
        _touch = Input.mousePosition;
        // Depth from the camera used for the conversion; y is then zeroed so motion stays on the
        // floor plane.
        _touch.z = 7.49f;
        _touch = _cam.ViewportToWorldPoint(_touch);
        _touch.y = 0;
    }

    void checkLimits() {

        _direction = hole.position - _level.platform.center.position;

        // Keeps the hole inside the platform box: with center x 0, limit 1.5 and the hole at x 2,
        // x becomes 1.5.
        _direction.x = Mathf.Clamp(_direction.x, -_level.platform.horizontalLimit,_level.platform.horizontalLimit);
        _direction.z = Mathf.Clamp(_direction.z, -_level.platform.verticalLimit,_level.platform.verticalLimit);

        hole.position = _level.platform.center.position + _direction;
    }

    public void enableInput() {
        _inputEnabled = true;
        // Assigned with =, replacing earlier handlers; disableInput clears only the enter handler,
        // so bricks leaving still get their layer restored.
        gravityDetector.onObjectTriggerEnter = handleObjectTouched;
        gravityDetector.onObjectTriggerExit = handleObjectUnTouched;
        calculateTouch();
        // Resetting the last position stops the hole jumping on the first drag after input
        // returns.
        _lastPosition = _touch;
    }

    public void disableInput(){
        _inputEnabled = false;
        gravityDetector.onObjectTriggerEnter = null;
    }

    void slideToLevel() {
        disableInput();
    
        Move m = new Move(hole.gameObject);
        Move m1 = new Move(hole.gameObject);

        m.moveType = MoveType.LOCAL;
        m.obj.endLocalPosition.x = 0;
        m.animTime = 1f;
        // The first move takes the hole to local x 0 over 1 s, and its callback starts the second,
        // which flies it in world space to the new level's z minus Offset.
        m.callback += m1.start;

        m.run();

        m1.resetStartValues = true;
        m1.moveType = MoveType.WORLD;
        m1.animTime = Constants.flyTime;
        m1.obj.endPosition.z = _level.transform.position.z -Offset;
        m1.obj.endPosition.x = 0;

        // Input comes back after a fixed 2.8 s, regardless of the move callbacks.
        Moves.instance.executeWithDelay(enableInput, 2.8f);
    }
}
