// Stand-in for the UniRate rating prompt: the prompt is logged and no store opens; a host call plays the player's tap on "Rate".
using System;
using UnityEngine;

public class UniRate
{
    private static UniRate instance;
    private bool prompting;

    public static UniRate Instance
    {
        get { return instance ?? (instance = new UniRate()); }
    }

    public event Action OnUserAttemptToRate;

    public void PromptIfNetworkAvailable()
    {
        prompting = true;
        Debug.Log("UniRate: rating prompt shown");
    }

    /// <summary>Host call: the player taps "Rate" on the open prompt. False when no prompt is open.</summary>
    public bool TapRate()
    {
        if (!prompting)
        {
            return false;
        }
        prompting = false;
        if (OnUserAttemptToRate != null)
        {
            OnUserAttemptToRate();
        }
        return true;
    }
}
