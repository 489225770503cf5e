using System.Linq;
using Xunit;
using static RoundStart;

/// <summary>The characters' outfits; then when the scope, the glove and the bullets show.</summary>
public class OutfitTests
{
	[Fact]
	public void OutfitsAttachTheEquippedGearAndCameras()
	{
		string[] v = Run(Start(0, "glove01"), "call GameControl SpawnChar1st", Print("gameData.triggerMachine", "gameData.scopeCam", "gameData.scopeTime",
			"gameData.mainCam.transform.root", "gameData.currentChat1stOutfit.gloveRenderer.sharedMaterial"),
			Call("GameQualifyStart", "gameData.SetPlayerScore 5", "ShotResult"), "print Char1stRifle(Clone)/Arms currentState",
			Call("SelectGameMode 1", "userData.equippedItemList.Add goggle01"), "call GameControl SpawnChar1st", "frames 1", Print("gameData.triggerMachine"),
			"print GogglePoint/Goggle(Clone) gameObject.activeInHierarchy", Print("gameData.zoomCam", "gameData.mainCam.transform.root"),
			Call("userData.equippedItemList.Add shotgun01", "userData.equippedItemList.Add bullet02", "OnShotgunChange.doAction"),
			"print ShotgunChar/GunBodyPoint/ShotgunBody(Clone) gameObject.activeInHierarchy", "print ShotgunChar gloveRenderer.sharedMaterial",
			"print Chamber/GunBullet1/Bullet(Clone) gameObject.activeInHierarchy", "call ShotgunChar SetBulletDisplay 0",
			"print Chamber/GunBullet1/Bullet(Clone) gameObject.activeInHierarchy", "call ShotgunChar/Arms GunFire", "print GunFireFx(Clone) transform.position",
			"print GunBarrelPoint/ShotgunBarrel(Clone)/firePoint transform.position", "call ShotgunChar PopOutBullet", "frames 30", "print Shell(Clone) transform.position");
		// Rifle: gun, scope camera and timer, the camera control, the glove, the idle animation after a
		// shot. Pistol: gun, goggles, the zoom camera. Shotgun: body, glove, bullets hidden until shown,
		// the muzzle flash at the barrel's fire point.
		Assert.Equal(new[] { Q("Rifle(Clone)"), Q("ScopeCam"), Q("Scope(Clone)"), Q("Char1stRifle(Clone)"), Q("GloveMat"), Q("idle"),
			Q("Pistol(Clone)"), "true", Q("MainCam"), Q("Char1stPistol(Clone)"), "true", Q("GloveMat"), "false", "true", "[0.0,0.0,1.5]", "[0.0,0.0,1.5]" }, v.Take(16));
		// The shells fall from the hand.
		Assert.True(Floats(v[16])[1] < -0.5f);
	}

	[Fact]
	public void ScopeGloveAndBulletsShowWhereTheyBelong()
	{
		string[] tab = { "print Char1stRifle(Clone)/GloveTab/BareHand gameObject.activeSelf", "print Char1stRifle(Clone)/GloveTab/Glove gameObject.activeSelf" };
		string[] bullets = { "GunBullet1", "GunBullet2", "PlaceBullet1", "PlaceBullet2" };
		string[] v = Run(Start(), PlayTo(3), "call GameControl SpawnChar1st", "print ScopePoint transform.childCount", tab, Call("SelectTimeAttack 0"),
			"call GameControl SpawnChar1st", "frames 1", "print ScopePoint transform.childCount", Print("gameData.scopeCam"),
			Enumerable.Range(-1, 5).SelectMany(n => bullets.Select(b => $"print {b} gameObject.activeSelf").Prepend("call ShotgunChar SetBulletDisplay " + n)));
		// A bonus stage's rifle has no scope (a time attack there has); no glove shows the bare hand.
		Assert.Equal(new[] { "0", "true", "false", "1", Q("ScopeCam") }, v.Take(5));
		Assert.Equal("0000 1100 0110 1010 0011", string.Join(" ", v.Skip(5).Select(b => b == "true" ? "1" : "0").Chunk(4).Select(c => string.Concat(c))));
	}
}
