/*
 * Builds a palette from a comma-separated list of color codes: index 0 is save, 1 kill, 2 dark, 3
 * light and 4 water. The door reuses the kill color and the hole reuses the dark color.
 */
using UnityEngine;

public class Theme
{
    public Color saveColor;
    public Color killColor;

    public Color darkColor;
    public Color lightColor;
    public Color doorColor;

    public Color waterColor;
    public Color holeColor;

    public Theme(string s) {

        string[] colors = s.Split(',');

        // Fewer than five entries fall back to the built-in list; entries past the fifth are
        // ignored.
        if(colors.Length < 5) {
            colors = "#ffffff,#ff1c7d,#ffc301,#fff310,#7cc8ff".Split(',');
        }

        killColor = ColorManager.Color(colors[1]);
        saveColor = ColorManager.Color(colors[0]);
        darkColor = ColorManager.Color(colors[2]);
        lightColor = ColorManager.Color(colors[3]);
        doorColor = killColor;
        waterColor = ColorManager.Color(colors[4]);
        holeColor = darkColor;

    }
}
