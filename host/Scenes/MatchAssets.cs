/*
 * Builds the match's networked prefabs in code, registers them under the names Photon loads them
 * by, and keeps blank effect objects for the scene's effect pool. Register must run before Pool,
 * because Pool only copies the effect list that Register fills. Character and Mob each make a root
 * with its behaviours, build the child objects those behaviours point at through Child, and wire
 * the behaviours' references to one another.
 */
using System.Collections.Generic;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The match's prefabs, loaded by name through Photon: the three characters (the player's and the
/// AI players'), the mobs the server's MobSpawn names, the star point and the heal kit; and the
/// blank effect items of the "PoolManager" pool.
/// </summary>
public static class MatchAssets
{
	/// <summary>
	/// Each name becomes one blank GameObject in Register and, through Pool, one prefab of the
	/// scene's effect pool.
	/// </summary>
	static readonly string [] effects = { "fx_Gun_0", "fx_Gun_1", "fx_Gun_2", "fx_Gun_Hit", "fx_Heal", "fx_LvUp",
		"fx_StarPoint_Get", "fx_Mob_ATK", "fx_Mob_Hit", "fx_Shield", "fx_ShieldEnd" };
	/// <summary>
	/// Filled by Register and read by Pool; it is empty until Register has run, so a pool built
	/// before that gets no effect items.
	/// </summary>
	static readonly List<Transform> effectItems = new List<Transform> ();

	public static void Register ()
	{
		using (EngineHost.BuildAsset ()) {
			Resources.Register ("Mine_GameCharacter_10000", Character (10000, GameCharacter.ChracterType.Character_10000));
			Resources.Register ("Mine_GameCharacter_10100", Character (10100, GameCharacter.ChracterType.Character_10100));
			Resources.Register ("Mine_GameCharacter_10200", Character (10200, GameCharacter.ChracterType.Character_10200));
			// Each mob is registered as "Mob_" plus its id, so 20300 gives "Mob_20300", and the
			// same id is stored in that prefab's MobID.
			foreach (int id in new [] { 20000, 20100, 20200, 20300, 20400, 20500 }) Resources.Register ("Mob_" + id, Mob (id));
			Resources.Register ("StarPoint", Pickup<StarPoint> ("StarPoint"));
			Resources.Register ("HealKit", Pickup<HealKit> ("HealKit"));
			// Cleared first so that a second Register replaces the items instead of appending
			// them, which would hand Pool each effect twice.
			effectItems.Clear ();
			foreach (string fx in effects) effectItems.Add (new GameObject (fx).transform);
		}
	}

	/// <summary>The scene's effect pool, named "PoolManager", with the effect items.</summary>
	public static SpawnPool Pool (Transform parent)
	{
		// Each call makes a new "PoolManager" node under parent with the same items; the items
		// themselves are shared, not copied.
		SpawnPool pool = Kit.Node ("PoolManager", parent).AddComponent<SpawnPool> ();
		foreach (Transform fx in effectItems) pool.AddPrefab (fx);
		return pool;
	}

	/// <summary>The clips the scripts play: the Move layer's moves and death, the Attack layer's fire.</summary>
	static RuntimeAnimatorController CharacterMotions ()
	{
		// Moves and firing sit on separate layers so the two can play at the same time; the Attack
		// clip lasts 0.3 seconds and has a transition to AttackIdle.
		return new RuntimeAnimatorController ()
			.AddLayer ("Move", "MoveIdle", "Walk", "Run", "Death")
			.AddLayer ("Attack", "NoFire", "Attack", "AttackIdle")
			.SetLength ("Attack", 0.3f).AddTransition ("Attack", "AttackIdle");
	}

	static GameObject Character (int id, GameCharacter.ChracterType type)
	{
		GameObject root = new GameObject ("Mine_GameCharacter_" + id);
		Transform t = root.transform;
		root.AddComponent<PhotonView> ();
		var gc = root.AddComponent<GameCharacter> ();
		var photon = root.AddComponent<GameCharacterPhotonController> ();
		var death = root.AddComponent<GameCharacterDeathController> ();
		var balance = root.AddComponent<CharacterBalanceController> ();
		var energy = root.AddComponent<EnergyController> ();
		var dash = root.AddComponent<DashController> ();
		var fx = root.AddComponent<CharacterFXPositonController> ();
		var attack = root.AddComponent<GameCharacter_AttackManager> ();
		var target = root.AddComponent<TargetController> ();
		var ai = root.AddComponent<User_AIAgent> ();
		ai.navMeshAgent = Agent (root);
		gc.boxCollider = Box (root, new Vector3 (1f, 2f, 1f));
		gc.CurrentChracterType = type;
		// The Model and the gun effect position hang under RotationPos, so turning RotationPos
		// turns both; MoveRotationPos is a separate child of the root.
		gc.RotationPos = Child ("RotationPos", t);
		gc.MoveRotationPos = Child ("MoveRotationPos", t);
		gc.Arrow = Child ("Arrow", t).gameObject.AddComponent<SpriteRenderer> ();
		gc.Torch_A = Child ("Torch_A", t).gameObject;
		gc.Torch_B = Child ("Torch_B", t).gameObject;
		gc.animator = Child ("Model", gc.RotationPos).gameObject.AddComponent<Animator> ();
		gc.animator.runtimeAnimatorController = CharacterMotions ();
		// The death controller gets the same Animator, so the death clip plays on the model the
		// character already animates.
		death.animator = gc.animator;
		Transform status = Child ("StatusInfo", t);
		var info = status.gameObject.AddComponent<GameCharacterStatusInfo> ();
		info.Name = Child ("Name", status).gameObject.AddComponent<TextMeshPro> ();
		info.Level = Child ("Level", status).gameObject.AddComponent<TextMeshPro> ();
		// The level text starts at "0", and the energy and stamina bars start at Value 1, the top
		// of their 0 to 1 range.
		info.Level.text = "0";
		energy.EnergyBar = Child ("EnergyBar", status).gameObject.AddComponent<tk2dUIProgressBar> ();
		energy.EnergyBar.Value = 1f;
		dash.SteminaBar = Child ("SteminaBar", status).gameObject.AddComponent<tk2dUIProgressBar> ();
		dash.SteminaBar.Value = 1f;
		dash.SteminaBarColor = dash.SteminaBar.gameObject.AddComponent<tk2dClippedSprite> ();
		Transform area = Child ("AttackArea", t);
		attack.attackArea = area.gameObject.AddComponent<AttackArea> ();
		attack.attackArea.AttackArea_Collider = Child ("AttackArea_Collider", area);
		attack.attackArea_Image = area.gameObject.AddComponent<SpriteRenderer> ();
		// The attack area's sprite starts hidden, as the target icon does below.
		attack.attackArea_Image.enabled = false;
		fx.Position_FxGun = Child ("Position_FxGun", gc.RotationPos);
		fx.Position_FxDash = Child ("Position_FxDash", t);
		fx.Position_FxHit = Child ("Position_FxHit", t);
		fx.Position_FxHeal = Child ("Position_FxHeal", t);
		fx.Position_FxLvUp = Child ("Position_FxLvUp", t);
		target.TargetIcon = Child ("TargetIcon", t).gameObject;
		target.TargetIcon.SetActive (false);
		gc.gameCharacter_AttackManager = attack;
		gc.targetController = target;
		gc.gameCharacterPhotonController = photon;
		gc.gameCharacterStatusInfo = info;
		gc.gameCharacterDeathController = death;
		gc.user_AIAgent = ai;
		gc.characterBalanceController = balance;
		gc.energyController = energy;
		gc.dashController = dash;
		gc.characterFXPositonController = fx;
		// A chained assignment, so every behaviour here that reads gameCharacter refers to the
		// same GameCharacter on this root.
		photon.gameCharacter = death.gameCharacter = balance.gameCharacter = dash.gameCharacter = gc;
		attack.gameCharacter = attack.attackArea.gameCharacter = ai.gameCharacter = info.gameCharacter = gc;
		energy.gameCharacterDeathController = death;
		energy.characterFXPositonController = fx;
		return root;
	}

	static GameObject Mob (int id)
	{
		GameObject root = new GameObject ("Mob_" + id) { tag = "Mob" };
		Transform t = root.transform;
		root.AddComponent<PhotonView> ();
		var mob = root.AddComponent<Mob> ();
		var energy = root.AddComponent<EnergyController> ();
		var ai = root.AddComponent<Mob_AIAgent> ();
		mob.MobID = id;
		mob.energyController = energy;
		mob.targetController = root.AddComponent<TargetController> ();
		mob.targetController.TargetIcon = Child ("TargetIcon", t).gameObject;
		mob.mobAIAgent = ai;
		ai.mob = mob;
		ai.navMeshAgent = Agent (root);
		mob.boxCollider = Box (root, new Vector3 (1f, 2f, 1f));
		mob.RotationPos = Child ("RotationPos", t);
		mob.MoveRotationPos = Child ("MoveRotationPos", t);
		mob.animator = Child ("Model", mob.RotationPos).gameObject.AddComponent<Animator> ();
		// A single layer; after Zombie_ATK the controller has a transition back to Zombie_Walk.
		mob.animator.runtimeAnimatorController = new RuntimeAnimatorController ()
			.AddLayer ("Base Layer", "Zombie_Walk", "Zombie_ATK", "Death_02").AddTransition ("Zombie_ATK", "Zombie_Walk");
		mob.StatusInfo = Child ("StatusInfo", t);
		energy.EnergyBar = Child ("EnergyBar", mob.StatusInfo).gameObject.AddComponent<tk2dUIProgressBar> ();
		energy.EnergyBar.Value = 1f;
		mob.Postion_FxMobAtk = Child ("Postion_FxMobAtk", mob.RotationPos);
		mob.Postion_FxMobHit = Child ("Postion_FxMobHit", t);
		return root;
	}

	/// <summary>A pick-up: a trigger that the player's collider walks into.</summary>
	static GameObject Pickup<T> (string name) where T : Component
	{
		GameObject root = new GameObject (name);
		root.AddComponent<PhotonView> ();
		root.AddComponent<T> ();
		// As a trigger, the sphere raises trigger events for a collider that overlaps it instead
		// of blocking that collider.
		root.AddComponent<SphereCollider> ().isTrigger = true;
		return root;
	}

	/// <summary>The agent stays off until the AI starts it, and the scripts turn the model themselves.</summary>
	static NavMeshAgent Agent (GameObject go)
	{
		var agent = go.AddComponent<NavMeshAgent> ();
		// With updateRotation false, the agent moves the object but leaves its rotation as it is.
		agent.updateRotation = false;
		agent.enabled = false;
		return agent;
	}

	static BoxCollider Box (GameObject go, Vector3 size)
	{
		var box = go.AddComponent<BoxCollider> ();
		box.size = size;
		return box;
	}

	static Transform Child (string name, Transform parent)
	{
		var go = new GameObject (name);
		// Passing false keeps the child's local position and rotation at zero, so every child
		// built here starts at its parent's position and facing.
		go.transform.SetParent (parent, false);
		return go.transform;
	}
}
