// Stand-in for the Reporter log-viewer asset: keeps the lines Debug logged; OnGUIDraw is its plain
// drawing pass, which counts the lines it would show. Not the asset's code.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public readonly List<string> Lines = new List<string>();
    public int DrawnLines;

    void OnEnable()
    {
        Application.logMessageReceived += OnLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= OnLog;
    }

    void OnLog(string condition, string stackTrace, LogType type)
    {
        Lines.Add(condition);
    }

    public void OnGUIDraw()
    {
        DrawnLines = Lines.Count;
    }
}
