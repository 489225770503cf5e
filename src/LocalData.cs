using System;

/// <summary>
/// Per-language options set in AppData, found by language code.
/// </summary>
[Serializable]
public class LocalData
{
	public string localCode;
}
