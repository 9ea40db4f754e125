/// <summary>
/// Enums listing button kinds, game states, reward kinds and a fixed set of names.
/// </summary>
public enum ButtonType
{
    BuyButton,
    levelButton,
    winCountButton
}

public enum GameState
{
    Game,
    Start
}

public enum RewardType
{
    AddCoin,
    TrySpinner,
    Revive
}

public enum RandomNameList
{
    Aaron,
    Abbott,
    Adair,
    Adam,
    Addison,
    Adrian,
    Alan,
    Albert
}
