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

public enum PlayerType
{
    Human,
    Robot
}

public enum RewardType
{
    AddCoin,
    TrySpinner,
    Revive
}
