/*
 * Drives the particle-effect and animation helper components through the test engine, building a
 * scene inside Load and then advancing time with Engine.Step and Engine.Run to see what each
 * component did. The first test times self-destruction, fading, rotation and debris motion against
 * the total time run. The second checks idle animation draws, crowd triggers, animation-end
 * messages and the ads they record. Asserts on a GameObject use its bool conversion, which is
 * false once the object is destroyed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests : TestBase
{
	[Fact]
	public void Effects_FinishedParticlesGo_FadesEnd_RotatorsAndDebrisMove ()
	{
		GameObject sparks = null, kept = null, empty = null, parent = null, debris = null, pain = null;
		CFX_AutoRotate spin = null;
		ParticleSystem[] fixedSystems = null;
		Load (() => {
			// Two particle objects: Sparks is expected to be destroyed when its particles finish,
			// while Kept, with OnlyDeactivate set, is expected only to be deactivated.
			foreach (var only in new[] { false, true }) {
				var go = Make (only ? "Kept" : "Sparks");
				With<ParticleSystem> (go);
				With<CFX_AutoDestructShuriken> (go).OnlyDeactivate = only;
				if (only) kept = go; else sparks = go;
			}
			With<CFX_AutodestructWhenNoChildren> (empty = Make ("Empty"));
			With<CFX_AutodestructWhenNoChildren> (parent = Make ("Parent"));
			Make ("Child", parent);
			spin = With<CFX_AutoRotate> (Make ("Spin"), r => r.rotation = new Vector3 (0, 90, 0));
			With<CFX_Demo_RandomDir> (Make ("Dir"));
			With<CFX_Demo_RandomDirectionTranslate> (debris = Make ("Debris"), t => { t.axis = new Vector3 (0, 0, 1); t.gravity = true; });
			var fix = Make ("Fix");
			// playOnAwake is off on both systems, so the check after the first step shows that
			// CFX_ShurikenThreadFix itself turned emission on and started them.
			With<ParticleSystem> (Make ("A", fix)).playOnAwake = false;
			With<ParticleSystem> (Make ("B", fix)).playOnAwake = false;
			With<CFX_ShurikenThreadFix> (fix);
			fixedSystems = fix.GetComponentsInChildren<ParticleSystem> ();
			With<PainFade> (pain = Make ("Pain"));
		});
		Assert.All (fixedSystems, ps => Assert.False (ps.enableEmission || ps.isPlaying));
		Engine.Step ();
		Assert.All (fixedSystems, ps => Assert.True (ps.enableEmission && ps.isPlaying));
		// Empty has no children and is expected gone after one step; Parent keeps Child and
		// survives.
		Assert.False (empty);
		Assert.True (parent);
		Assert.InRange (GameObject.Find ("Dir").transform.eulerAngles.y, 0f, 360f);
		Assert.Equal (14, pain.layer);
		Assert.Equal ((0.5f, 1000f), (pain.transform.position.x, pain.transform.position.z));

		// After this run the rotator is expected near 90 degrees about y and the pain fade's alpha
		// near 0.5, each checked to one decimal place.
		Engine.Run (0.98f);
		Assert.Equal (90f, spin.transform.eulerAngles.y, 1);
		Assert.Equal (0.5f, pain.GetComponent<GUITexture> ().color.a, 1);
		Assert.True (debris.transform.position.z > 0 && debris.transform.position.y < -0.1f);
		Assert.Equal (0f, debris.transform.position.x);
		Assert.True (sparks && kept.activeSelf);
		// At about 1.5 s in total the particles have finished: Sparks is destroyed, while Kept is
		// inactive but still exists.
		Engine.Run (0.52f);
		Assert.False (sparks || kept.activeSelf);
		Assert.True (kept);
		// By about 2.1 s in total the PainFade object has destroyed itself.
		Engine.Run (0.6f);
		Assert.False (pain);
	}

	[Fact]
	public void AnimationHelpers_IdlesSpeedsTriggersAndAnimationEvents ()
	{
		GameObject idler = null, crowd = null, logo = null, cut = null, fade = null;
		Load (() => {
			With<Animator> (idler = Make ("Idler"));
			With<RandomIdleAnim> (idler);
			With<RandomAnimSpeed> (idler);
			With<Animator> (crowd = Make ("Crowd"));
			With<PlayRandomAnims> (crowd);
			With<LogoAnim> (logo = Make ("Logo", Make ("Splash")));
			With<CutSceneScript> (cut = Make ("Cut", Make ("CutScene")), c => c.FadeObj = fade = Make ("Fade", null, "Untagged", false));
			With<OnCollisionScript> (idler);
		});
		// The five idle flags, RandomIdle0 to RandomIdle4, are looked up as Animator bools.
		var idles = Enumerable.Range (0, 5).Select (i => "RandomIdle" + i);
		var anim = idler.GetComponent<Animator> ();
		Assert.InRange (anim.speed, 0.8f, 1f);
		Engine.Run (1.02f);
		Assert.True (crowd.GetComponent<Animator> ().GetBool ("1") || crowd.GetComponent<Animator> ().GetBool ("2"));
		// At about 4.9 s in total no idle flag is set yet, and 0.2 s later exactly one is, so the
		// idle draw is expected near the 5 s mark.
		Engine.Run (3.9f);
		Assert.DoesNotContain (idles, anim.GetBool);
		Engine.Run (0.2f);
		Assert.Single (idles, anim.GetBool);
		// Sent so that any error logged by the collision handler shows up in Engine.errors, which
		// must stay empty.
		idler.SendMessage ("OnCollisionEnter", new Collision ());

		cut.SendMessage ("OnAnimEnd");
		Assert.True (fade.activeSelf);
		Assert.False (cut.transform.parent.gameObject.activeSelf);

		// OnAnimDone is static, so it is cleared first to show that this message sets it.
		LogoAnim.OnAnimDone = false;
		logo.SendMessage ("OnAnimEnd");
		Assert.True (LogoAnim.OnAnimDone);
		Assert.False (logo.transform.parent.gameObject.activeSelf);
		Assert.Equal (new[] { "banner 9", "interstitial 0" }, ConsoliAds.Instance.shown);
		// After a fresh load the logo hides its parent without any OnAnimEnd message, and the ad
		// record then holds four entries.
		Load (() => With<LogoAnim> (logo = Make ("Logo", Make ("Splash"))));
		Assert.False (logo.transform.parent.gameObject.activeSelf);
		Assert.Equal (4, ConsoliAds.Instance.shown.Count);

		Assert.Empty (Engine.errors);
	}
}
