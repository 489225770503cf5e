using System;

/// <summary>
/// One versus match: the entry fee and what the winner gets. Its index in the list sets the
/// match's difficulty (target size and wind).
/// </summary>
[Serializable]
public class VsGameConst : ConstData<VsGameConst>
{
	public DCCost winnerReward;
	public DCCost gameFee;
}
