/*
 * Colours the ring once at Start. One random colour from RingColors goes to every child renderer's
 * material, and one from borderColors goes to every listed border sprite.
 */
using UnityEngine;

public class Ring : MonoBehaviour
{
    public Color[] RingColors;
    public Color[] borderColors;
    public SpriteRenderer[] borderSprites;
    // Use this for initialization
    void Start()
    {
        Renderer[] rens = transform.GetComponentsInChildren<Renderer>();
        Color ringColor = RandomColor(RingColors);
       Color borderColor = RandomColor(borderColors);
        foreach (var item in rens)
        {


            item.material.color = ringColor;
        }
        foreach (var item in borderSprites)
        {
            item.color = borderColor;
        }
    }
   /// <summary>
   /// The array must not be empty; the integer Random.Range excludes its upper bound, so every
   /// drawn index is valid.
   /// </summary>
   Color RandomColor(Color[]colors)
    {
        int index = Random.Range(0, colors.Length);
        return colors[index];
    }
}
