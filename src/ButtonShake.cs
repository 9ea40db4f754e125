/*
 * Keeps an on/off shake setting in PlayerPrefs and shows it on the button's Image. Start reads the
 * stored value, or writes 1 and treats shake as on when no value exists. OnClick flips the setting
 * and saves it. Both then swap the sprite: sprites[1] for on, sprites[0] for off.
 */
using UnityEngine;
using UnityEngine.UI;
public class ButtonShake : MonoBehaviour
{
    ButtonShake Instance;
    public bool isShakeEnable = false;
    public Sprite[] sprites;
    // Use this for initialization
    void Start()
    {
        Instance = this;
        if (!PlayerPrefs.HasKey(Const.PlayerPrefIsShake))
        {
            SetPlayerPrefIsShake(1);
            isShakeEnable = true;
        }
        else
        {
            int n = PlayerPrefs.GetInt(Const.PlayerPrefIsShake);
            isShakeEnable = n > 0;
        }
        SetButtonSprite();
    }

    public void OnClick()
    {
        isShakeEnable = !isShakeEnable;
        if (isShakeEnable)
        {
            SetPlayerPrefIsShake(1);
        }
        else
        {
            SetPlayerPrefIsShake(0);
        }
        SetButtonSprite();
    }

    void SetPlayerPrefIsShake(int n)
    {
        // Only 0 and 1 are ever written; any other value is ignored.
        if (n == 0 || n == 1)
        {
            PlayerPrefs.SetInt(Const.PlayerPrefIsShake, n);
        }
    }

    void SetButtonSprite()
    {
        GetComponent<Image>().sprite = isShakeEnable ? sprites[1] : sprites[0];
    }
}
