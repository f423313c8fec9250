/// <summary>
/// Holds the coin balance, and the Coins setter writes it through SaveManager on every change.
/// Spending more than the balance returns false and leaves the balance unchanged.
/// </summary>
public class CoinsManager : SingletonNotPersistent<CoinsManager>
{
    private int _coins;

    public int Coins
    {
        get { return _coins; }
        private set
        {
            _coins = value;
            SaveCoins();
        }
    }

    public void AddCoin()
    {
        Coins++;
    }

    public void AddCoins(int value)
    {
        Coins += value;
    }

    public void LoadCoins()
    {
        // Loading also saves the loaded value back, because it goes through the setter.
        Coins = Singleton<SaveManager>.Instance.LoadCoins();
    }

    public bool SpendCoins(int value)
    {
        if (value > Coins)
        {
            return false;
        }

        Coins -= value;
        return true;
    }

    public void SaveCoins()
    {
        Singleton<SaveManager>.Instance.SaveCoins(Coins);
    }
}
