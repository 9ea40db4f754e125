/// <summary>
/// Holds the shared string constants: PlayerPrefs keys for saved settings and progress, and the tag
/// names that collision code compares against GameObject.tag. The fields are static strings, so
/// every reader gets the same value.
/// </summary>
public static class Const
{
    public static string PlayerPrefsName = "userName";
    public static string PlayerPrefIsShake = "IsShake";
    public static string PlayerPrefIsVoice = "IsVoice";
    public static string PlayerPrefsColorIndex = "colorIndex";
    public static string SceneIndex = "scenIndex";
    public static string LevelCount = "LevelCount";
    public static string purchasing = "purchasing";
    public static string RobotTag = "Robot";
    public static string HumanTag = "Human";
    public static string GroundTag = "Ground";
    public static string RingTag = "Ring";
    public static string PlayerPrefsLevel = "Level";
    public static string PlayerPrefsExp = "Exp";
    public static string PlayerPrefsWinCount = "WinCount";
    public static string PlayerPrefsCoin = "Coin";
    public static string PlayerPrefsUnlockSceneImfor = "UnlockSceneImfor";
    /// <summary>
    /// The stored key differs from the field name. PlayerPrefs looks data up by the string value,
    /// so changing it would leave existing saves unread.
    /// </summary>
    public static string PlayerPrefsBuyImfor = "GunImfor";
    public static string PlayerPrefsSpinnerIndex = "playerIndex";
}
