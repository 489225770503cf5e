using System;
using Newtonsoft.Json;

/// <summary>
/// Level and the experience gathered toward the next one. Subclasses give the level cap and the
/// experience each level needs.
/// </summary>
[Serializable]
public class DCLevelExp
{
	public int level = 1;
	public int exp = 0;

	[JsonIgnore]
	public int Level
	{
		get { return level; }
		set { level = Math.Min(Math.Max(value, 1), GetMaxLevel()); }
	}

	/// <summary>
	/// Added experience levels up while it reaches the current level's requirement; each level
	/// takes its requirement and the remainder carries over. At the cap the experience stays.
	/// </summary>
	[JsonIgnore]
	public int Exp
	{
		get { return exp; }
		set
		{
			exp = Math.Max(value, 0);
			int require = GetRequireExpForLevel();
			while (level < GetMaxLevel() && require > 0 && exp >= require)
			{
				exp -= require;
				level++;
				require = GetRequireExpForLevel();
			}
		}
	}

	public virtual int GetMaxLevel()
	{
		return 99;
	}

	/// <summary>
	/// Experience needed to go from the level to the next; -1 means the current level.
	/// </summary>
	public virtual int GetRequireExpForLevel(int level = -1)
	{
		return 100;
	}
}
