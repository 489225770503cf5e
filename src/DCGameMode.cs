/// <summary>
/// Unity stores enums by number, so the values stay fixed.
/// </summary>
public enum DCGameMode
{
	Rifle = 0,
	Pistol = 1,
}

/// <summary>
/// How the gun is handled: scoped rifle, pistol, or the shotgun of the bonus stage.
/// </summary>
public enum DCGameStyle
{
	Rifle,
	Pistol,
	Bonus,
}

/// <summary>
/// Equipment slot of an item; the player wears at most one item of each type.
/// </summary>
public enum DCItemType
{
	Rifle,
	Pistol,
	Scope,
	Goggle,
	Glove,
	Shotgun,
	Bullet,
}
