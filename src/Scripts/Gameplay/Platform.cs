/*
 * Holds a platform's scene parts and movement bounds, and turns its front and back blocks on or
 * off and removes pieces to set it up as a start, end or standalone platform.
 */
using UnityEngine;
using UnityEngine.UI;

public class Platform : MonoBehaviour
{
    public float horizontalLimit;
    public float verticalLimit;
    public GameObject gate;
    public Transform levelHolder;
    public Level level;
    public GameObject balls;
    public GameObject door, road, frontBlock, backBlock;
    public Transform left, right, top, bot, center;

    public void openGate()
    {
        var move = new Move(gate)
        {
            animTime = 1,
            moveType = MoveType.LOCAL
        };
        // The gate's target is one unit below its current local end position, reached over one
        // second.
        move.obj.endLocalPosition = move.obj.endLocalPosition + Vector3.down;
        move.run();

    }

    /// <summary>
    /// Limits are the x offset of the right marker and the z offset of the top marker from center;
    /// the overload shrinks both by playerRange, so right at x 5, center at 0 and range 0.5 give
    /// 4.5.
    /// </summary>
    public void calculateLimits()
    {
        Vector3 pos = right.position - center.position;
        horizontalLimit = pos.x;
        pos = top.position - center.position;
        verticalLimit = pos.z;
    }

    public void calculateLimits(float playerRange)
    {
        calculateLimits();
        horizontalLimit -= playerRange;
        verticalLimit -= playerRange;
    }


    public void setEnd()
    {
        Destroy(door);
        frontBlock.SetActive(true);
        backBlock.SetActive(false);
    }
    public void setAlone()
    {
        Destroy(door);
        frontBlock.SetActive(true);
        backBlock.SetActive(true);
    }
    public void setStart()
    {
        Destroy(balls);
        Destroy(road);
        frontBlock.SetActive(false);
        backBlock.SetActive(true);
    }
}
