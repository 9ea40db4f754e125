/*
 * Button handler that only prints a fixed message to the console.
 */
using UnityEngine;

public class MovieTest : MonoBehaviour {

    public void OnClick()
    {
        print("testVideo");
    }
}
