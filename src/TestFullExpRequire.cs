/*
 * Runs in the editor and logs the total experience up to maxLevel, plus the experience needed from
 * checkStep to the next step.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TestFullExpRequire : MonoBehaviour {

    public int checkStep;
    public float arg = 11;
    public int maxLevel = 30;
    public int initExp = 200;

    void OnEnable()
    {
        Debug.Log("exp = " + initExp * 100 / arg * (Mathf.Pow(1 + arg / 100, maxLevel - 1) - 1));

        // A geometric sum: initExp grows arg percent per step, and
        // initExp*100/arg*((1+arg/100)^n-1) is the total for n steps.
        float requiredExp = initExp * 100 / arg * (Mathf.Pow(1 + arg / 100, checkStep) - 1);
        float nextRequiredExp = initExp * 100 / arg * (Mathf.Pow(1 + arg / 100, checkStep + 1) - 1);
        Debug.Log("reqExp = " + (nextRequiredExp - requiredExp));
    }
}
