/// <summary>
/// The run's score; every addition ticks the HUD score up from the previous value.
/// </summary>
public class ScoreGameManager : SingletonNotPersistent<ScoreGameManager>
{
    public int Score { get; private set; }

    public void AddScore(int value)
    {
        int prevScore = Score;
        Score += value;
        SingletonNotPersistent<UIGameManager>.Instance.ChangeScoreValue(prevScore, Score);
    }
}
