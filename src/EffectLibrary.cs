/*
 * Preloads particle, obstacle-breaking and attack effect prefabs and gives each one an
 * ObjectPoolManager pool with its own count. The spawn methods then take a copy of a stored prefab
 * at a world position. Most of them parent the copy under the transform obtained from GetFontTool,
 * and some also play a sound picked from a SoundManager group. The instance is created on first
 * use. InitObjectPool must run on it before any spawn method, since every spawn passes a stored
 * prefab field that stays null until then. Clear nulls those fields and the instance together.
 */
using UnityEngine;

public class EffectLibrary {
	
	// singleton
	private static EffectLibrary instance = null;
	/// <summary>
	/// Creates the instance on first call. After Clear, the next call returns a new object whose
	/// fields are all null until InitObjectPool runs again.
	/// </summary>
	public static EffectLibrary GetInstance() {
		if(instance == null) {
			instance = new EffectLibrary();
		}
		
		return instance;
	}	
			
	/// <summary>
	/// Each field holds one loaded prefab. It is null until InitObjectPool assigns it, and null
	/// again after Clear.
	/// </summary>
	private Transform 	_specialParticleH=null;
	private Transform 	_specialParticleV=null;
	private Transform 	_specialParticleT=null;
	private Transform 	_specialFive=null;
	private Transform 	_specialFive2=null;
	private Transform 	_crackIce=null;
	private Transform 	_cage=null;
	private Transform 	_quickSand=null;
	private Transform 	_crackStone=null;
	private Transform 	_spider=null;
	private Transform 	_tileDestroy=null;
	private Transform 	_specialParticleHLight=null;
	private Transform 	_camera=null;
	private Transform	_bowlingBall=null;
	private Transform	_cake=null;
	private Transform	_pan=null;
	private Transform	_lightning=null;
	private Transform	_slingShot=null;
	private Transform 	_meteor=null;
	private Transform 	_dizzy=null;
	private Transform 	_evilnessMagic=null;
	private Transform 	_goldenMagicStick=null;
	private Transform 	_sliverMagicStick=null;
	private Transform 	_swappingItem=null;
	private Transform 	_hammer=null;
	private Transform 	_moreStep=null;
	private Transform 	_showStar=null;
	private Transform 	_orangeSpecial=null;
	private Transform 	_redSpecial=null;
	private Transform 	_yellowSpecial=null;
	private Transform 	_blueSpecial=null;
	private Transform 	_purpleSpecial=null;
	private Transform 	_greenSpecial=null;
	private Transform 	_rainbowPotion=null;
	private Transform	_confetti=null;
	private Transform	_fireworks=null;


	public void InitObjectPool()
	{
		// This is fetched before any prefab is loaded. It becomes the parent of every spawned
		// effect except the six colored specials and RainbowPotion, which stay where they are
		// spawned.
		_camera = GetFontTool.GetInstance().GetTransform();


		_tileDestroy = GameObjectUtil.LoadGameObject("Effect/Prefab/putongxiaochu");
        ObjectPoolManager.New(_tileDestroy, 10);

		_specialParticleH = GameObjectUtil.LoadGameObject("Effect/Prefab/liexiaochu");
        ObjectPoolManager.New(_specialParticleH, 5);
		
		_specialParticleV = GameObjectUtil.LoadGameObject("Effect/Prefab/zongxiaochu");
        ObjectPoolManager.New(_specialParticleV, 5);

		_specialParticleT = GameObjectUtil.LoadGameObject("Effect/Prefab/txingxiaochu");
		ObjectPoolManager.New(_specialParticleT, 5);

		_specialFive = GameObjectUtil.LoadGameObject("Effect/Prefab/wulianxiao");
		ObjectPoolManager.New(_specialFive, 5);

		_specialFive2 = GameObjectUtil.LoadGameObject("Effect/Prefab/wulianxiaozidan");
		// This pool gets 15, three times the count of the plain five-match effect above. Each
		// PlayFive2 call takes one copy from it.
		ObjectPoolManager.New(_specialFive2, 15);

		_crackIce = GameObjectUtil.LoadGameObject("Effect/Prefab/bing");
		ObjectPoolManager.New(_crackIce, 7);

		_crackStone = GameObjectUtil.LoadGameObject("Effect/Prefab/shitou");
		ObjectPoolManager.New(_crackStone, 7);

		_cage = GameObjectUtil.LoadGameObject("Effect/Prefab/longzi");
		ObjectPoolManager.New(_cage, 10);

		_quickSand = GameObjectUtil.LoadGameObject("Effect/Prefab/liusha");
		ObjectPoolManager.New(_quickSand, 10);
				
		_spider = GameObjectUtil.LoadGameObject("Effect/Prefab/zhizhuwang");
		ObjectPoolManager.New(_spider, 5);


		_bowlingBall = GameObjectUtil.LoadGameObject("Effect/Prefab/baolingqiugongji");
		ObjectPoolManager.New(_bowlingBall, 2);

		_cake = GameObjectUtil.LoadGameObject("Effect/Prefab/dangaogongji");
		ObjectPoolManager.New(_cake, 2);

		_pan = GameObjectUtil.LoadGameObject("Effect/Prefab/pingdiguogongji");
		ObjectPoolManager.New(_pan, 2);

		_lightning = GameObjectUtil.LoadGameObject("Effect/Prefab/shandianqiugongji");
		ObjectPoolManager.New(_lightning, 2);

		_meteor = GameObjectUtil.LoadGameObject("Effect/Prefab/liuxinggongji");
		ObjectPoolManager.New(_meteor, 2);

		_dizzy = GameObjectUtil.LoadGameObject("Effect/Prefab/xuanyun");
		ObjectPoolManager.New(_dizzy, 2);

		_goldenMagicStick = GameObjectUtil.LoadGameObject("Effect/Prefab/jingmobang");
		ObjectPoolManager.New(_goldenMagicStick, 2);

		_sliverMagicStick = GameObjectUtil.LoadGameObject("Effect/Prefab/yingmobang");
		ObjectPoolManager.New(_sliverMagicStick, 2);

		_swappingItem = GameObjectUtil.LoadGameObject("Effect/Prefab/duidiaomoshou");
		ObjectPoolManager.New(_swappingItem, 2);

		_hammer = GameObjectUtil.LoadGameObject("Effect/Prefab/chuizi01");
		ObjectPoolManager.New(_hammer, 2);

		_moreStep = GameObjectUtil.LoadGameObject("Effect/Prefab/zhengjiawubu");
		ObjectPoolManager.New(_moreStep, 2);

		_showStar = GameObjectUtil.LoadGameObject("Effect/Prefab/showStar");
		ObjectPoolManager.New(_showStar, 3);

		_redSpecial = GameObjectUtil.LoadGameObject("Effect/Prefab/RedSpecial");
		ObjectPoolManager.New(_redSpecial, 10);

		_orangeSpecial = GameObjectUtil.LoadGameObject("Effect/Prefab/OrangeSpecial");
		ObjectPoolManager.New(_orangeSpecial, 10);

		_purpleSpecial = GameObjectUtil.LoadGameObject("Effect/Prefab/PurpleSpecial");
		ObjectPoolManager.New(_purpleSpecial, 10);

		_blueSpecial = GameObjectUtil.LoadGameObject("Effect/Prefab/BlueSpecial");
		ObjectPoolManager.New(_blueSpecial, 10);

		_greenSpecial = GameObjectUtil.LoadGameObject("Effect/Prefab/GreenSpecial");
		ObjectPoolManager.New(_greenSpecial, 10);

		_yellowSpecial = GameObjectUtil.LoadGameObject("Effect/Prefab/YellowSpecial");
		ObjectPoolManager.New(_yellowSpecial, 10);

		_rainbowPotion = GameObjectUtil.LoadGameObject("Effect/Prefab/RainbowPotion");
		ObjectPoolManager.New(_rainbowPotion, 6);

		_confetti = GameObjectUtil.LoadGameObject("Effect/Prefab/ef_confetti_01");
		ObjectPoolManager.New(_confetti, 1);

		_fireworks = GameObjectUtil.LoadGameObject("Effect/Prefab/ef_confetti_02");
		ObjectPoolManager.New(_fireworks, 6);

		_evilnessMagic = GameObjectUtil.LoadGameObject("Effect/Prefab/mofagongji");
		ObjectPoolManager.New(_evilnessMagic, 2);
	}
	
	public void Clear()
	{
		// The chained assignment evaluates right to left, so each listed field ends up null. No
		// ObjectPoolManager call is made here, so the pools created in InitObjectPool are left as
		// they are.
		_specialFive2 = _specialParticleH = _specialParticleV = _specialParticleT = _specialFive = _crackIce = _cage = 
			_quickSand = _crackStone = _spider = _tileDestroy = _specialParticleHLight = _camera =
			_bowlingBall = _cake = _pan = _lightning = _slingShot = _meteor = _dizzy = _evilnessMagic = _goldenMagicStick = _sliverMagicStick = _swappingItem =
			_hammer = _moreStep = _showStar = _orangeSpecial = _redSpecial = _yellowSpecial = _blueSpecial = _purpleSpecial = _greenSpecial =
			_rainbowPotion = _confetti = _fireworks = null;
		// Dropping the instance makes the next GetInstance build a fresh object. That object needs
		// InitObjectPool before any spawn.
		instance = null;
	}



	/// <summary>
	/// The colored specials and RainbowPotion, unlike the void methods below, return the spawned
	/// object and neither reparent it nor play a sound. The caller gets it at world position pos
	/// and decides what happens next.
	/// </summary>
	public GameObject RedSpecial(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_redSpecial, pos, Quaternion.identity);
		return g;
	}

	public GameObject BlueSpecial(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_blueSpecial, pos, Quaternion.identity);
		return g;
	}

	public GameObject GreenSpecial(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_greenSpecial, pos, Quaternion.identity);
		return g;
	}

	public GameObject YellowSpecial(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_yellowSpecial, pos, Quaternion.identity);
		return g;
	}

	public GameObject PurPleSpecial(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_purpleSpecial, pos, Quaternion.identity);
		return g;
	}

	public GameObject OrangeSpecial(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_orangeSpecial, pos, Quaternion.identity);
		return g;
	}

	public GameObject RainbowPotion(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_rainbowPotion, pos, Quaternion.identity);
		return g;
	}

	public void EvilnessMagic(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_evilnessMagic, pos, Quaternion.identity);
		// The sound starts before the reparenting. Its order relative to the parent assignment has
		// no effect on the spawned object.
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("ThrowLightning"));
		// Unity's Transform.parent setter keeps the world position. The effect therefore stays at
		// pos but from then on moves with the transform held in _camera.
		g.transform.parent = _camera;
	}
	
	public void MoreStep(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_moreStep, pos, Quaternion.identity);
		g.transform.parent = _camera;
	}

	public void ShowStar(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_showStar, pos, Quaternion.identity);
		g.transform.parent = _camera;
	}

	public void Hammer(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_hammer, pos, Quaternion.identity);
		g.transform.parent = _camera;
	}

	/// <summary>
	/// Both copies come from one prefab whose pool was created with a count of 2, so a single call
	/// asks for two copies at once. Only one sound is played for the pair.
	/// </summary>
	public void SwappingItem(Vector3 pos, Vector3 pos2) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_swappingItem, pos, Quaternion.identity);
		g.transform.parent = _camera;
		GameObject g2 =  ObjectPoolManager.SpawnLimited(_swappingItem, pos2, Quaternion.identity);
		g2.transform.parent = _camera;
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("ExchangeTile"));
	}

	public void GoldenMagicStick(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_goldenMagicStick, pos, Quaternion.identity);
		g.transform.parent = _camera;
	}

	public void SliverMagicStick(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_sliverMagicStick, pos, Quaternion.identity);
		g.transform.parent = _camera;
	}

	public void Dizzy(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_dizzy, pos, Quaternion.identity);
		g.transform.parent = _camera;
	}

	public void Cake(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_cake, pos, Quaternion.identity);
		g.transform.parent = _camera;
	}

	public void BowlingBall(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_bowlingBall, pos, Quaternion.identity);
		g.transform.parent = _camera;
	}

	public void Meteor(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_meteor, pos, Quaternion.identity);
		g.transform.parent = _camera;
	}

	public void Pan(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_pan, pos, Quaternion.identity);
		g.transform.parent = _camera;
	}

	public void Lightning(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_lightning, pos, Quaternion.identity);
		g.transform.parent = _camera;
	}


	public void Spider(Vector3 pos) {
		// Spider, Cage, CrackIce, CrackStone and QuickSand all follow the same order: spawn,
		// parent under _camera, then play that obstacle's sound group.
		GameObject g =  ObjectPoolManager.SpawnLimited(_spider, pos, Quaternion.identity);
		g.transform.parent = _camera;
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("KillSpiderWeb"));
	}

	public void Cage(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_cage, pos, Quaternion.identity);
		g.transform.parent = _camera;
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("KillCage"));
	}

	public void CrackIce(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_crackIce, pos, Quaternion.identity);
		g.transform.parent = _camera;
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("KillIce"));
	}

	public void CrackStone(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_crackStone, pos, Quaternion.identity);
		g.transform.parent = _camera;
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("KillStone"));
	}
	
	public void QuickSand(Vector3 pos) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_quickSand, pos, Quaternion.identity);
		g.transform.parent = _camera;
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("KillQuickSand"));
	}
 
	/// <summary>
	/// Spawns the normal match effect, plays the MatchNormal group, and then pins the effect's
	/// depth relative to _camera rather than keeping pos.z.
	/// </summary>
	public void PlayTileDestroy(Vector3 pos)
	{
		GameObject g =  ObjectPoolManager.SpawnLimited(_tileDestroy, pos, Quaternion.identity);
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("MatchNormal"));
		g.transform.parent = _camera;
		// After reparenting, localPosition is pos expressed in _camera's space. For a parent at
		// (0,0,-10) with no rotation or scale, pos (1,2,0) becomes local (1,2,10).
		Vector3 v = g.transform.localPosition;
		// Only z is overwritten, so x and y keep the spawn position. In the example above local
		// (1,2,10) becomes (1,2,4), which is world z -6.
		v.z = 4f;
		g.transform.localPosition = v;
	}
	
	public void PlaySpecialParticleH(Vector3 pos)
	{
		GameObject g =  ObjectPoolManager.SpawnLimited(_specialParticleH, pos, Quaternion.identity);
		// The horizontal, vertical and T-shaped effects share the SpecialHV sound group and the
		// same z adjustment to 4 relative to _camera.
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("SpecialHV"));
		g.transform.parent = _camera;

		Vector3 v = g.transform.localPosition;
		v.z = 4f;
		g.transform.localPosition = v;
	}

	public void PlaySpecialParticleV(Vector3 pos)
	{
		GameObject g =  ObjectPoolManager.SpawnLimited(_specialParticleV, pos, Quaternion.identity);
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("SpecialHV"));
		g.transform.parent = _camera;

		Vector3 v = g.transform.localPosition;
		v.z = 4f;
		g.transform.localPosition = v;
	}

	public void PlaySpecialT(Vector3 pos)
	{
		GameObject g =  ObjectPoolManager.SpawnLimited(_specialParticleT, pos, Quaternion.identity);
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("SpecialHV"));
		g.transform.parent = _camera;

		Vector3 v = g.transform.localPosition;
		v.z = 4f;
		g.transform.localPosition = v;
	}

	/// <summary>
	/// Same spawn, parent and z steps as the line effects above, but this method plays no sound.
	/// </summary>
	public void PlayFive(Vector3 pos)
	{
		GameObject g =  ObjectPoolManager.SpawnLimited(_specialFive, pos, Quaternion.identity);
		g.transform.parent = _camera;

		Vector3 v = g.transform.localPosition;
		v.z = 4f;
		g.transform.localPosition = v;
	}

	public void PlayFive2(Vector3 pos, Vector3 pos2)
	{
		GameObject g =  ObjectPoolManager.SpawnLimited(_specialFive2, pos, Quaternion.identity);
		// The tween is started on the fresh copy before it is reparented and before its local z is
		// set. Its target pos2 is passed as given, and the move lasts 0.3 seconds.
		LeanTween.move(g, pos2, 0.3f).setEase(LeanTweenType.notUsed);
		g.transform.parent = _camera;

		Vector3 v = g.transform.localPosition;
		v.z = 4f;
		g.transform.localPosition = v;
	}


	public void Confetti(Vector3 pos) {
		// The confetti pool was created with a count of 1, the smallest here, against 6 for the
		// second confetti prefab used by firework.
		GameObject g =  ObjectPoolManager.SpawnLimited(_confetti, pos, Quaternion.identity);
		g.transform.parent = _camera;
	}

	/// <summary>
	/// Spawns with identity rotation, parents under _camera, and then applies angles as a rotation
	/// about Z.
	/// </summary>
	public void firework(Vector3 pos, float angles) {
		GameObject g =  ObjectPoolManager.SpawnLimited(_fireworks, pos, Quaternion.identity);
		g.transform.parent = _camera;
		// eulerAngles is world-space rotation in degrees. The Z angle is therefore set absolutely,
		// whatever rotation _camera has. For example, angles 90 turns the effect a quarter turn
		// about Z, while X and Y stay at 0.
		g.transform.eulerAngles = new Vector3(0f, 0f, angles);
	}

}
