using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game stays paused (time scale 0) while any requester holds the pause; a requester destroyed
/// with its scene no longer holds it.
/// </summary>
public class PauseGameManager : Singleton<PauseGameManager>
{
    private readonly HashSet<GameObject> _requesters = new HashSet<GameObject>();

    public bool Paused
    {
        get
        {
            _requesters.RemoveWhere(requester => requester == null);
            return _requesters.Count > 0;
        }
    }

    public void TogglePause(bool pause, GameObject requester)
    {
        if (pause)
            _requesters.Add(requester);
        else
            _requesters.Remove(requester);

        UpdateTimeScale();
    }

    private void Update()
    {
        UpdateTimeScale();
    }

    private void UpdateTimeScale()
    {
        Time.timeScale = Paused ? 0 : 1;
    }
}
