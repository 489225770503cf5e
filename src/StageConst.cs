public static class StageConst
{
	/// <summary>
	/// The numbers DataClass.GetStageTypeByStageNum gives: 0 normal, 1 bonus, 2 final.
	/// </summary>
	public enum StageType
	{
		normal = 0,
		bonus = 1,
		final = 2,
	}
}
