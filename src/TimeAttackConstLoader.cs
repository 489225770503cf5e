/*
 * Loader for TimeAttackConst that adds nothing to ConstDataLoader's behavior.
 */
using UnityEngine;

public class TimeAttackConstLoader : ConstDataLoader<TimeAttackConst>
{
}
