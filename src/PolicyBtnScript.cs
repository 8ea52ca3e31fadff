/*
 * Button handler that opens a fixed web page through Application.OpenURL.
 */
using UnityEngine;

public class PolicyBtnScript : MonoBehaviour {

	public void BtnClicked()
	{
		Application.OpenURL ("http://studio.example/privacy.html");
	}

}
