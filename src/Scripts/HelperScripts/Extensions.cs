using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// the string as a number; 0, logged under the given name, when it is not one.
    /// </summary>
    public static int ToInt(this string s, string name)
    {
        int value;
        if (int.TryParse(s, out value))
            return value;

        Debug.Log(name + " is not a number: " + s);
        return 0;
    }

    public static int ToPowerOf(this int x, int power)
    {
        int result = 1;
        for (int i = 0; i < power; i++)
            result *= x;
        return result;
    }

    public static void ResetTransform(this GameObject obj)
    {
        obj.transform.ResetTransform();
    }

    public static void ResetTransform(this Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }
}
