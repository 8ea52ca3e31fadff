// Stand-ins for the game's asset-store kits: the character controller (HeroCtrl,
// HeroUIController), the tween TweenColor, the minimap (bl_MiniMap, bl_MiniMapItem), the input
// wrapper CFInput, the sniper kit (FPSInputController, GunHanddle, Gun) and namespace Stores.
using UnityEngine;
using UnityEngine.UI;

public class HeroCtrl : MonoBehaviour
{
	[System.Serializable]
	public class WeaponSlots { public GameObject sword_Hand, sword_Holster; }
	public WeaponSlots weapons = new WeaponSlots ();
}

// The on-screen attack buttons; the Up calls release them.
public class HeroUIController : MonoBehaviour
{
	public bool attack1Held, attackWeaponHeld;
	public void Attack1Up () { attack1Held = false; }
	public void AttackWeaponUp () { attackWeaponHeld = false; }
}

// Tweens a colour from 'from' to 'to' (forward) or back (reverse) over duration, onto an Image.
public class TweenColor : MonoBehaviour
{
	public Color from = new Color (0, 0, 0, 0), to = Color.white, value;
	public float duration = 1f, factor;
	int direction;

	public void PlayForward () { direction = 1; enabled = true; }
	public void PlayReverse () { direction = -1; enabled = true; }

	void Update ()
	{
		factor = Mathf.Clamp01 (factor + direction * Time.deltaTime / duration);
		value = Color.Lerp (from, to, factor);
		if (GetComponent<Image> ()) GetComponent<Image> ().color = value;
	}
}

public class bl_MiniMap : MonoBehaviour
{
	public GameObject m_Target;
}

// Shows an icon on the minimap while enabled; DestroyItem removes it.
public class bl_MiniMapItem : MonoBehaviour
{
	public GameObject icon;
	void OnEnable () { if (!icon) icon = new GameObject (name + " icon"); }
	public void DestroyItem (bool immediate) { if (icon) Destroy (icon); }
}

public static class CFInput
{
	public static float GetAxis (string axisName) { return Input.GetAxis (axisName); }
}

public class FPSInputController : MonoBehaviour
{
	public GunHanddle gunHanddle;
}

public class GunHanddle : MonoBehaviour
{
	public Gun gun;
	public bool zoomed;
	public int zoom;
	public void Zoom () { zoomed = !zoomed; }
	public void ZoomAdjust (int value) { zoom = value; }
	public void Shoot () { if (gun.AmmoIn > 0) gun.AmmoIn--; }
}

public class Gun : MonoBehaviour
{
	public int AmmoIn, Clip;
}

namespace Stores
{
	public static class StoreNames { }
}
