using UnityEngine;
using UnityEngine.UI;
using Stores;

/// <summary>
/// Holds driving input set by UI button events. Nothing here reads these fields; the class only
/// writes them.
/// </summary>
public class UIController : MonoBehaviour {
	public GameManager GM;
	public float isAccelerate; //For indicating gasoline
	public bool isBraking;	//To change the breaking indication

	public int CamPos;

	public GameObject UI_LevelObjective; //To objective Panel. For pausing the game on Start of level.

	public GameObject UI_MilkSlider;	//For gasoline
	public GameObject UI_GearHandle;
	public float SteerValue;

	public GameObject HUDImage;

	public float gearNo; //Indicator for indicating brake lights
	public bool isReverse; //To switch sound


	void Start () 
	{
		GM = GameObject.Find ("GameManager").gameObject.GetComponent<GameManager> ();
		isAccelerate = 0;
		// Starts braked. Only HitGasDown, ReverseBtnPressed or isBrake(false) clear this.
		isBraking = true;
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

	public void SteerRight()
	{
		print("STEER RIGHT");
		// Left and right use the same magnitude, 0.67, with opposite signs.
		SteerValue = 0.67f;
	}

	public void SteerLeft()
	{
		SteerValue = -0.67f;
	}


	public void SteerIdle()	
	{
		print("STEER IDLE");
		SteerValue = 0;
	}


	public void HitGasDown()
	{
		gearNo = 1;
		isBraking = false;
	}

	public void HitGasUp()
	{
		isReverse = false;
		gearNo = 0;
	}

	public void Gear_Drive()
	{
		isAccelerate = 1;
		// Handle heights are Drive 48.7, N -7.5 and Reverse -64.3 on the same x. These must match
		// the gear artwork.
		UI_GearHandle.GetComponent<RectTransform>().localPosition = new Vector3(24.8f, 48.7f, 0);
	}

	public void Gear_N()
	{
		isAccelerate = 0;
		UI_GearHandle.GetComponent<RectTransform>().localPosition = new Vector3(24.8f, -7.5f, 0);
	}

	public void Gear_Reverse()
	{
		isAccelerate = -1;
		UI_GearHandle.GetComponent<RectTransform>().localPosition = new Vector3(24.8f, -64.3f, 0);
	}

	public void ReverseBtnPressed()
	{
		isReverse = true;
		isBraking = false;
		gearNo = -1;
	}

	public void ReverseCam()
	{
	}

	public void isBrake(bool brake)
	{
		isBraking = brake;
		// Either call resets gearNo to 0, whatever value brake has.
		gearNo = 0;
	}

	public void ChangeCamera()
	{
		// CamPos flips between 0 and 1 while the HUD toggles. They stay paired only if the HUD's
		// starting state matches CamPos.
		CamPos = (CamPos == 0 ? 1 : 0);
		HUDImage.SetActive (!HUDImage.activeSelf);
	}
}
