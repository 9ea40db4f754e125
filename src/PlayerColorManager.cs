/*
 * Holds left and right button references and an index; Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerColorManager : MonoBehaviour
{
    public Button left;
    public Button right;
    int Index ;
    // Use this for initialization
    void Start()
    {

    }
}
