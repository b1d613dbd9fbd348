/*
 * Immutable terrain kind that pairs an altitude with a fill color string and a rendering material,
 * all set once in the constructor and only read afterwards through the getters.
 */
using UnityEngine;

public class DTerrain
{
    public DTerrain(int altitude, string color, Material material)
    {
        this.altitude = altitude;
        this.color = color;
        this.material = material;
    }

    public int getAltitude()
    {
        return altitude;
    }

    public string getColor()
    {
        return color;
    }

    public Material getMaterial()
    {
        return material;
    }

    private int altitude;
    private Material material;
    private string color;
}
