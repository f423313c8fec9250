/// <summary>
/// The saved manga total, as CoinsManager keeps the coins.
/// </summary>
public class MangaItemManager : SingletonNotPersistent<MangaItemManager>
{
    private int _mangas;

    public int Mangas
    {
        get { return _mangas; }
        // Every change, loading included, writes the total back through SaveManager.
        private set
        {
            _mangas = value;
            Singleton<SaveManager>.Instance.SaveMangas(_mangas);
        }
    }

    public void AddMangas(int value)
    {
        Mangas += value;
    }

    public void LoadMangas()
    {
        Mangas = Singleton<SaveManager>.Instance.LoadMangas();
    }
}
