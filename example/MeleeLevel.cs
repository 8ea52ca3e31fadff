// The host's part for a Medium melee level: it builds the level's objects as the scene holds them,
// fills their inspector fields, and delivers what the engine's animation and physics would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The public fields stay null until Build's load callback has run Create; after that the same
/// fields are what Step, Strike and the host read, so a setup callback given to Build can already
/// change them.
/// </summary>
public class MeleeLevel
{
	public GameObject Player, Prefabs, Canvas, GameplayUI, PausePanel, SuccessPanel, FailPanel, Loading;
	public GameObject ObjectivePanel, OkBtn, Counter, HeroUI, Audios;
	public GameObject[] PlayerHands;
	public UIManager UIManager;
	public ScriptManager ScriptManager;
	public GeneratePrisoners Generator;
	public Text Timer;
	/// <summary>
	/// seen holds each trigger zone that has had a Step, which keeps a zone from meeting the player
	/// on its first frame; noticed holds the zones that already sent OnTriggerEnter, so each zone
	/// sends it at most once for the life of this level object.
	/// </summary>
	readonly HashSet<GameObject> seen = new HashSet<GameObject> (), noticed = new HashSet<GameObject> ();

	/// <summary>Builds level 'level' with one PrisonerPos per name, as the menu leaves it (Medium).</summary>
	public static MeleeLevel Build (int level = 2, params string[] positions) { return Build (level, null, positions); }

	/// <summary>As Build; setup then changes the level's objects before they wake.</summary>
	public static MeleeLevel Build (int level, Action<MeleeLevel> setup, params string[] positions)
	{
		// Set before Engine.Load, which wakes the new objects, so the value is already there when
		// their Awake and OnEnable run.
		PlayerPrefs.SetInt ("LevelSelected", level);
		GeneratePrisoners.currentGameLevel = GeneratePrisoners.GameLevel.Medium;
		var l = new MeleeLevel ();
		// Engine.Load runs this callback while its building count is raised, so every component
		// that Create and setup add waits, and the active ones wake together only after the
		// callback returns.
		Engine.Load (level, "Level" + level, () => {
			// An empty positions array falls back to five names, so a plain Build () gives five
			// PrisonerPos objects, the first and the last named Guard.
			l.Create (positions.Length > 0 ? positions : new[] { "Guard", "Male1", "Male2", "Female", "Guard" });
			if (setup != null) setup (l);
		});
		return l;
	}

	/// <summary>
	/// An object made with active false stays asleep during a load, because Load wakes only objects
	/// that are active in the hierarchy, and its children stay asleep with it.
	/// </summary>
	public static GameObject Make (string name, GameObject parent = null, string tag = "Untagged", bool active = true)
	{
		var go = new GameObject (name) { tag = tag };
		if (parent) go.transform.parent = parent.transform;
		go.SetActive (active);
		return go;
	}

	/// <summary>
	/// fill runs right after AddComponent; inside Build's callback the component has not woken yet,
	/// so the values that fill sets are in place before its Awake.
	/// </summary>
	public static T With<T> (GameObject go, Action<T> fill = null) where T : Component
	{
		var c = go.AddComponent<T> ();
		if (fill != null) fill (c);
		return c;
	}

	/// <summary>
	/// Order matters only where one object refers to another: the text, slider and counter objects
	/// are made before the managers and scripts whose fields point at them.
	/// </summary>
	void Create (string[] positions)
	{
		var mainCamera = Make ("Main Camera", null, "MainCamera");
		mainCamera.transform.position = new Vector3 (0, 8, -10);
		mainCamera.transform.LookAt (Vector3.zero);
		With<Camera> (mainCamera);
		With<AudioSource> (Make ("BtnTap"));
		Audios = Make ("Audios");
		foreach (var sound in new[] { "Buzzer", "LevelFailSound", "LevelSuccessSound" }) With<AudioSource> (Make (sound, Audios));
		With<HeroUIController> (HeroUI = Make ("HeroUIController"));
		// Prefabs is inactive, so the particle and enemy templates parented under it are built but
		// never woken by the load.
		Prefabs = Make ("Prefabs", null, "Untagged", false);

		Canvas = Make ("Canvas");
		GameplayUI = Make ("GameplayUI", Canvas, "Untagged", false);
		Counter = Make ("PrisonerCounter", GameplayUI);
		var counterText = With<Text> (Counter);
		// The slider starts full, at 1.
		var slider = With<Slider> (Make ("PlayerSlider", GameplayUI), s => s.value = 1f);
		Timer = With<Text> (Make ("Timer", GameplayUI));
		PausePanel = Make ("PausePanel", Canvas, "Untagged", false);
		SuccessPanel = Make ("LevelSuccessPanel", Canvas, "Untagged", false);
		FailPanel = Make ("LevelFailPanel", Canvas, "Untagged", false);
		Loading = Make ("Loading", Canvas, "Untagged", false);
		ObjectivePanel = Make ("ObjectivePanel", Canvas);
		With<TweenColor> (ObjectivePanel);
		var objective = With<Text> (Make ("Objective", ObjectivePanel));
		// Plays at once, during the build, not when the object wakes.
		With<AudioSource> (objective.gameObject).Play ();
		var title = With<Text> (Make ("Title", ObjectivePanel));
		OkBtn = Make ("OkBtn", ObjectivePanel, "Untagged", false);

		UIManager = With<UIManager> (Make ("UIManager"), m => {
			m.GameplayUI = GameplayUI; m.PausePanel = PausePanel; m.LevelSuccessPanel = SuccessPanel;
			m.LevelFailPanel = FailPanel; m.loading = Loading; m.prisonerCounterText = Counter;
		});
		ScriptManager = With<ScriptManager> (Make ("ScriptManager"), s => {
			s.OkBtn = OkBtn; s.Objective = objective; s.title = title; s.timerText = Timer;
			// Engine.Load sets Application.loadedLevel before it calls the build, so the default
			// level 2 gives the title "LEVEL 2".
			s.Titles = "LEVEL " + Application.loadedLevel;
			s.ObjectiveTexts = "Beat every prisoner in the yard.";
			s.ObjectsToEnable = new GameObject[0];
		});

		var particles = Make ("ParticleList");
		With<AssignPArticleList> (particles, p => {
			// Range (1, 9) yields 1 to 9, so this makes nine templates, HitEffect1 through
			// HitEffect9, each under Prefabs.
			p.particlesList = Enumerable.Range (1, 9).Select (i => Particle ("HitEffect" + i)).ToArray ();
			p.bloodParticle = Particle ("Blood");
			p.soundList = new[] { new AudioClip ("Punch1"), new AudioClip ("Punch2"), new AudioClip ("Punch3") };
			p.HitSound = With<AudioSource> (particles);
		});

		Player = Make ("Player", null, "Player");
		var endCam = Make ("EndCam", Player);
		// The end camera and its follow script both start disabled and only track the player once
		// something enables them.
		With<Camera> (endCam).enabled = false;
		With<SmoothFollow> (endCam, f => f.target = Player.transform).enabled = false;
		With<Animator> (Player);
		With<HealthScript> (Player, h => { h.Bar = Make ("PlayerBar", Player); h.PlayerSlider = slider; });
		// Both fists are untagged triggers with hasBat false; only the Bat made next gets the
		// myWeapon tag.
		PlayerHands = new[] { Hand ("LeftHand", Player, false), Hand ("RightHand", Player, false) };
		With<ActiveWeapon> (Player, w => {
			w.handColliders = PlayerHands;
			w.BatWeapon = Hand ("Bat", Player, true);
			w.BatWeaponHolster = Make ("BatHolster", Player);
			// The holster's renderer starts hidden.
			With<MeshRenderer> (w.BatWeaponHolster).enabled = false;
			w.Shield = Make ("Shield", Player, "Untagged", false);
			w.playerWeapons = new[] { w.BatWeapon };
			w.playerWeaponHolsters = new[] { w.BatWeaponHolster };
		});
		With<IsHittingScript> (Player);
		With<HeroCtrl> (Player);
		// Kinematic, so the rigidbody does not drive the player's position by physics.
		With<Rigidbody> (Player).isKinematic = true;
		With<CapsuleCollider> (Player);

		var generator = Make ("generatePrisons");
		Generator = With<GeneratePrisoners> (generator, g => {
			// One template per name; position names may repeat, as Guard does in the default list,
			// while the templates stay four.
			g.policePrefabs = new[] { Enemy ("Guard"), Enemy ("Male1"), Enemy ("Male2"), Enemy ("Female") };
			g.PrisonerCountText = counterText;
		});
		// Positions sit evenly on a circle of radius 4 about the origin; with five, i = 0 lies at
		// (0, 0, 4) and i = 1, at 72 degrees, at about (3.80, 0, 1.24).
		for (int i = 0; i < positions.Length; i++) {
			var angle = i * 2 * Math.PI / positions.Length;
			Make (positions[i], null, "PrisonerPos").transform.position = new Vector3 (4 * (float)Math.Sin (angle), 0, 4 * (float)Math.Cos (angle));
		}
	}

	GameObject Particle (string name)
	{
		var go = Make (name, Prefabs);
		With<ParticleSystem> (go);
		With<CFX_AutoDestructShuriken> (go);
		return go;
	}

	/// <summary>
	/// bat picks both the tag, myWeapon or Untagged, and WeaponHit.hasBat, so a bat and a fist
	/// differ only in these two values.
	/// </summary>
	static GameObject Hand (string name, GameObject owner, bool bat)
	{
		var hand = Make (name, owner, bat ? "myWeapon" : "Untagged");
		With<CapsuleCollider> (hand).isTrigger = true;
		With<WeaponHit> (hand).hasBat = bat;
		return hand;
	}

	/// <summary>
	/// A template lives under the inactive Prefabs: its movement and attack scripts start disabled,
	/// its bat inactive, and its child Zone carries the trigger that EnableMovementPrisoner listens
	/// on.
	/// </summary>
	GameObject Enemy (string name)
	{
		var e = Make (name, Prefabs, "Prisoner");
		var barHolder = Make ("BarHolder", e, "Untagged", false);
		With<Animator> (e);
		With<HealthScript> (e).Bar = Make ("Bar", barHolder);
		With<NavAgentMove> (e, n => { n.police = true; n.enabled = false; });
		With<AIEnemyHit> (e).enabled = false;
		With<IsHittingScript> (e);
		// The agent stops 1.2 m short of its destination.
		With<NavMeshAgent> (e).stoppingDistance = 1.2f;
		With<Rigidbody> (e).isKinematic = true;
		With<CapsuleCollider> (e);
		With<ActiveWeapon> (e, w => {
			w.handColliders = new[] { Hand ("LeftHand", e, false), Hand ("RightHand", e, false) };
			w.BatWeapon = Hand ("Bat", e, true);
			w.BatWeapon.SetActive (false);
			w.Shield = Make ("Shield", e, "Untagged", false);
		});
		var zone = Make ("Zone", e);
		// A 10 by 2 by 10 trigger box around the prisoner.
		With<BoxCollider> (zone, b => { b.isTrigger = true; b.size = new Vector3 (10, 2, 10); });
		With<EnableMovementPrisoner> (zone);
		return e;
	}

	/// <summary>
	/// Searched anew on each read, so the array follows prisoners spawned or destroyed since the
	/// last call.
	/// </summary>
	public GameObject[] Enemies { get { return GameObject.FindGameObjectsWithTag ("Prisoner"); } }

	/// <summary>One frame, with what the engine's animation and physics deliver first.</summary>
	public void Step ()
	{
		foreach (var a in Engine.FindAll<Animator> ()) {
			// Clips: a walk moves the body forward at 2 m/s; Attack1 plays a punch or, armed, a slash.
			a.velocity = a.enabled && a.GetBool ("Walking") ? a.transform.forward * 2f : Vector3.zero;
			// Attack1 false always gives Idle; when it is true, Sword picks slash1 over Punch1.
			a.Play (a.GetBool ("Attack1") ? (a.GetBool ("Sword") ? "slash1" : "Punch1") : "Idle");
		}
		// A prisoner's trigger zone, from its second frame, meets the player within its 5 m reach.
		foreach (var zone in Engine.FindAll<EnableMovementPrisoner> ())
			if (!seen.Add (zone.gameObject) && Player.activeInHierarchy && Vector3.Distance (zone.transform.position, Player.transform.position) <= 5f && noticed.Add (zone.gameObject))
				zone.SendMessage ("OnTriggerEnter", Player.GetComponent<Collider> ());
		// The engine frame runs after the velocities and trigger messages are set, so this frame's
		// scripts already see them.
		Engine.Step ();
	}

	/// <summary>
	/// The frame count is seconds / 0.02 rounded, so Run (2) plays 100 frames.
	/// </summary>
	public void Run (float seconds) { for (int i = 0; i < Math.Round (seconds / 0.02f); i++) Step (); }

	/// <summary>
	/// The condition is checked before each frame and once more at the end, so the result is true
	/// if it holds even on the last frame; maxSeconds 30 allows at most 1500 frames.
	/// </summary>
	public bool RunUntil (Func<bool> condition, float maxSeconds)
	{
		for (float t = 0; t < maxSeconds && !condition (); t += 0.02f) Step ();
		return condition ();
	}

	/// <summary>A strike: the attacker's Attack1 plays, and its live hand or bat meets the target.</summary>
	public static void Strike (MeleeLevel level, GameObject attacker, GameObject target)
	{
		var anim = attacker.GetComponent<Animator> ();
		anim.SetBool ("Attack1", true);
		// The frame in between lets the animator play the attack clip before the weapon is looked
		// up.
		level.Step ();
		// Only a WeaponHit that is enabled and has an enabled collider can land; with none, the
		// strike hits nothing.
		var weapon = attacker.GetComponentsInChildren<WeaponHit> ().FirstOrDefault (w => w.enabled && w.GetComponent<Collider> ().enabled);
		if (weapon) weapon.SendMessage ("OnTriggerEnter", target.GetComponent<Collider> ());
		anim.SetBool ("Attack1", false);
		// Each strike thus spans two frames, 0.04 s of game time.
		level.Step ();
	}
}
