using UnityEngine;
using DG.Tweening;

public class PanelSetting : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void hide()
    {
        // Deactivating also hides every child object and stops this script's Update.
        gameObject.SetActive(false);
    }
}
