/*
 * Builds and tracks a level of brick objects under this transform, either by instantiating shape
 * prefabs from semicolon-separated records or by gathering bricks already in the hierarchy. Bricks
 * on layer 10 go to the save list and all others to the kill list, and collectBricks stores both
 * counts as totals. A generated level is shifted so its lowest brick rests on world y zero, and
 * brickFallen later destroys bricks and drops them from the kill list.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class Level : MonoBehaviour
{
    public GameObject objectPrefab;
    public Transform bottom;
    public GameObject[] shapes;
    public int index;

    public int totalSaves { get; private set; }

    public int totalKills { get; private set; }

    public List<Brick> saveBricks { get; private set; }

    public List<Brick> killBricks { get; private set; }

    public Platform platform;
    private float _scale = 0.08f;
    int[] _dimensions = { 5, 5, 5 };

    // Use this for initialization
    void Start()
    {
    }

    public void enableLevel()
    {
        // The object is activated first because GetComponentsInChildren skips inactive children,
        // so collecting before activation could find no bricks.
        this.gameObject.SetActive(true);
        collectBricks();
    }

    private void collectBricks()
    {
        // Every brick found must carry a Rigidbody, because each one is woken below; the totals
        // are snapshots and do not change when brickFallen later removes bricks.
        var allBricks = GetComponentsInChildren<Brick>();
        var saveBricksCount = Mathf.CeilToInt(allBricks.Length / 10);
        saveBricks = new List<Brick>();
        killBricks = new List<Brick>();
        int count = 0;
        foreach (var brick in allBricks)

        {
            count++;
            if (brick.gameObject.layer == 10) saveBricks.Add(brick);
            else killBricks.Add(brick);
            brick.GetComponent<Rigidbody>().WakeUp();
        }
        totalKills = killBricks.Count;
        totalSaves = saveBricks.Count;

    }
    /// <summary>
    /// Generates the level from semicolon-separated brick records:
    /// shape,scale(x@y@z),position(x@y@z),rotationY,saveFlag
    /// </summary>
    /// <param name="levelData"></param>
    public void GenerateLevelWithCSV(string levelData)
    {
        saveBricks = new List<Brick>();
        killBricks = new List<Brick>();

        // The loop stops one short of the split length, so text after the final semicolon is never
        // parsed and each record needs a trailing ';'.
        var records = levelData.Split(';');

        float distFromCenterY = 999;
        float originalScale = 0;
        for (var i = 0; i < records.Length - 1; i++)
        {
            var info = records[i].Split(',');

            var scaleD = info[1].Split('@');
            var posD = info[2].Split('@');
            // Numbers are parsed with the invariant culture so a '.' decimal point reads the same
            // on every device locale; a malformed value throws FormatException.
            Vector3 pos = new Vector3(float.Parse(posD[0], CultureInfo.InvariantCulture), float.Parse(posD[1], CultureInfo.InvariantCulture), float.Parse(posD[2], CultureInfo.InvariantCulture));
            Vector3 scale = new Vector3(float.Parse(scaleD[0], CultureInfo.InvariantCulture), float.Parse(scaleD[1], CultureInfo.InvariantCulture), float.Parse(scaleD[2], CultureInfo.InvariantCulture));
            int value = GetShapeIndex(info[0]);
            GameObject obj = Instantiate(shapes[value], transform);
            obj.transform.localPosition = pos;
            obj.transform.rotation = Quaternion.Euler(0, float.Parse(info[3], CultureInfo.InvariantCulture), 0);
            obj.transform.localScale = scale;
            // Keeps the brick whose world y is lowest relative to the level origin, together with
            // its world height from lossyScale.y.
            var distY = -transform.position.y + obj.transform.position.y;
            if (distY < distFromCenterY)
            {
                distFromCenterY = distY;
                originalScale = obj.transform.lossyScale.y;
            }

            // A flag of exactly "0" makes a kill brick on layer 9; any other text makes a save
            // brick on layer 10, which collectBricks also treats as save.
            obj.layer = info[4] == "0" ? 9 : 10;
            Brick brick = obj.GetComponent<Brick>();
            if (info[4] != "0")
            {
                brick.type = ObjectType.Save;
                brick.gameObject.layer = 10;
                brick.GetComponent<ThemedObject>().color = ObjectColor.SaveColor;

                saveBricks.Add(brick);
            }
            else
            {
                brick.type = ObjectType.Kill;
                brick.gameObject.layer = 9;
                brick.GetComponent<ThemedObject>().color = ObjectColor.KillColor;
                killBricks.Add(brick);
            }
        }
        var pos2 = transform.position;

        // Moves the level so the lowest brick's center sits half its height above world y 0: a
        // brick 2 units below the level with height 1 gives y = 2 + 0.5 = 2.5, placing that brick
        // at 0.5. With no records the level goes to y = -999.
        pos2.y = -distFromCenterY + 0.5f * originalScale;

        transform.position = pos2;
    }

    public void build(string data)
    {

    }

    IEnumerator grav()
    {
        float animtime = 5;
        float t = 0;
        while (t < animtime)
        {
            yield return null;
            t += Time.deltaTime;
            float val = t / animtime;
            // Ramps gravity linearly from zero to 9.81 downward over five seconds; Lerp clamps a
            // final fraction above 1, so gravity ends exactly at full strength.
            Physics.gravity = Vector3.Lerp(Vector3.zero, Vector3.down * 9.81f, val);

        }
    }

    public void brickFallen(Brick b)
    {
        try
        {
            // Any exception here, such as a null kill list before the level was built, is
            // swallowed.
            Destroy(b.gameObject);
            killBricks.Remove(b);
        }
        catch (Exception)
        {
        }
    }




    int GetShapeIndex(string s)
    {
        switch (s)
        {
            case "B": return 0;//Brick
            case "S": return 1;//stair
            case "C": return 2;//cross
            case "P": return 3;//pillar
            // Unknown shape letters fall back to index 0, the same prefab as "B".
            default: return 0;
        }
    }

    public void calculateBottom()
    {
        collectBricks();
        Transform lowestBrick = null;
        float lowestDistance = 999999f;
        foreach (var brick in saveBricks)
        {
            if (lowestBrick == null)
            {
                lowestBrick = brick.transform;
                continue;
            }
            // Distance is measured from the level origin down to each save brick; the level is
            // then raised by the smallest distance plus half that brick's x scale, and the object
            // is renamed to that offset.
            var dist = transform.position.y - brick.transform.position.y;
            Debug.Log(dist);
            if (dist < lowestDistance)
            {
                lowestDistance = dist;
                lowestBrick = brick.transform;
            }
        }
        try
        {
            Debug.Log("distance " + lowestDistance + "   " + lowestBrick.lossyScale.x);
            transform.position += Vector3.up * (lowestDistance + (lowestBrick.lossyScale.x * 0.5f));
            name = (lowestDistance + (lowestBrick.lossyScale.x * 0.5f)).ToString();
        }
        catch (Exception ex)
        {
            // With no save bricks lowestBrick stays null, so the access above throws and the
            // exception is only written to the console.
            Console.WriteLine(ex);
        }

    }


}
