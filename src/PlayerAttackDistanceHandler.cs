/*
 * Turns an attack distance into a score that is inversely proportional to it, and into a rating
 * word shown in a popup.
 */
using UnityEngine;

/// <summary>
/// Обработка дистанции атаки (добавление очков + всплывающее слово)
/// </summary>
public class PlayerAttackDistanceHandler
{
    private const int ScoreForOne = 100;

    // excellent — отлично 0-1,5
    // perfect — великолепно 1,5-3
    // great — великолепно 3-5
    // nice — прекрасно 5-5,8

    private static readonly float[][] _storedDistances = new float[][]
    {
        new float[] { 0, 1.5f },
        new float[] { 1.5f, 3 },
        new float[] { 3, 5 },
        new float[] { 5, 5.8f }
    };

    public static int GetScore(float distance)
    {
        // The result is truncated: a distance of 1.5 gives 66 and a distance of 4 gives 25.
        return (int)(ScoreForOne / distance);
    }

    public static void ShowWord(float distance)
    {
        string wordToShow = string.Empty;
        int wordIndex = -1;
        for (int i = 0; i < _storedDistances.GetLength(0); i++)
        {
            // Both bounds are exclusive, so a distance of exactly 1.5, or anything at 5.8 or more,
            // matches no range and no popup is shown.
            if (distance > _storedDistances[i][0] && distance < _storedDistances[i][1])
            {
                wordIndex = i;
            }
        }
        switch (wordIndex)
        {
            case 0:
                wordToShow = "excellent";
                break;
            case 1:
                wordToShow = "perfect";
                break;
            case 2:
                wordToShow = "great";
                break;
            case 3:
                wordToShow = "nice";
                break;
        }
        if (wordIndex != -1)
        {
            SingletonNotPersistent<UIGameManager>.Instance.ShowAttackTextPopup(wordToShow);
        }
    }
}
