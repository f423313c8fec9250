/*
 * Timing helpers on a scene-scoped singleton: a DOTween interval that fires a callback, a
 * coroutine that waits in real time, and a coroutine that counts a UI Text up from one integer to
 * another in at most five even increments plus any remainder step. TickAmount waits on
 * WaitForRealTime through StartCoroutine, so its count keeps advancing even when Time.timeScale is
 * zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class OtherUtils : SingletonNotPersistent<OtherUtils>
{
    /// <summary>
    /// With independentUpdate true the interval ignores Time.timeScale; with the default false it
    /// runs on scaled time and stalls while timeScale is zero.
    /// </summary>
    public void WaitForSeconds(float time, Action onComplete, bool independentUpdate = false)
    {
        var seq = DOTween.Sequence();
        seq.AppendInterval(time)
            .SetUpdate(UpdateType.Normal, independentUpdate)
            .OnComplete(() => onComplete())
            .Play();
    }

    public IEnumerator WaitForRealTime(float delay)
    {
        while (true)
        {
            // Uses realtimeSinceStartup, which Time.timeScale does not affect; the loop yields one
            // frame at a time until the deadline passes, then the outer loop exits at once.
            float pauseEndTime = Time.realtimeSinceStartup + delay;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                yield return 0;
            }
            break;
        }
    }

    public IEnumerator TickAmount(int startAmount, int endAmount, float time, Text text)
    {
        int divideAmount = 5;

        int currentAmount = startAmount;

        int deltaAmount = endAmount - startAmount;

        // Fewer than five units of change means one unit per step: going from 10 to 13 takes three
        // steps of 1, each time/3 apart.
        if (divideAmount > deltaAmount)
            divideAmount = deltaAmount;

        // Equal or falling amounts end at once and leave the text untouched.
        if (divideAmount <= 0)
            yield break;

        float timePerAdd = time / divideAmount;
        // Integer division can leave a remainder, which costs extra steps: 10 to 22 gives 2 per
        // step, so the text shows 12, 14, 16, 18, 20, 22 over six waits, taking 6/5 of time.
        int amountPerAdd = deltaAmount / divideAmount;

        while (currentAmount < endAmount)
        {
            yield return StartCoroutine(WaitForRealTime(timePerAdd));

            if (currentAmount + amountPerAdd > endAmount)
                currentAmount = endAmount;
            else
                currentAmount += amountPerAdd;

            text.text = currentAmount.ToString();
        }
    }
}
