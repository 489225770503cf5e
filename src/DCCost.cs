using System;

public enum DCCostType
{
	free,
	coin,
	bucks,
}

/// <summary>
/// A price or a reward: an amount of one currency.
/// </summary>
[Serializable]
public class DCCost
{
	public DCCostType type;
	public int amount;

	public DCCost()
	{
	}

	public DCCost(DCCostType type, int amount)
	{
		this.type = type;
		this.amount = amount;
	}
}
