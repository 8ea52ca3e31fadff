/*
 * Rotates promotional app icons on this object's UI Image and reports impressions and clicks to a
 * stats endpoint. On enable it downloads a settings text that lists one package id per line. It
 * then fetches one icon per package, skipping this app's own ApplicationPackage, and shows the
 * next icon every three seconds. The package list and sprites are static, so they are downloaded
 * once and reused by every instance; later enables go straight to the rotation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TorteTo
{
	public class CustomCrossPromo:MonoBehaviour
	{
		string url;
		static string platform;

		static List <string> packages;
		static List <CustomSprite> promotionalSprites;

		public string ApplicationPackage;
		public bool is3DGame;

		List <string> packageCheck;
		int currentPromotionIndex = -1;
		static bool haltEverything = false;

		/// <summary>
		/// Method used to download the textures from remote locations.
		/// </summary>
		IEnumerator makeTextures ()
		{
				// Icons are fetched one after another; each yield waits for its download to finish
				// before the next starts.
				for (int i = 0; i< packages.Count; i++) {
						if (is3DGame) {
								url = "http://crosspromo.example/cupcakemania/CrossPromotion/" + platform + "/icons/" + packages [i] + ".png";
						} else {
								url = "http://crosspromo.example/cupcakemania/CrossPromotion/2D/" + platform + "/icons/" + packages [i] + ".png";
						}

						log (url);
						// The size and format given here are placeholders, because
						// LoadImageIntoTexture replaces them with those of the downloaded image.
						Texture2D tex = new Texture2D (4, 4, TextureFormat.Alpha8, false);
						WWW www = new WWW (url);
						yield return www;
		
						// A failed icon is skipped, and the loop moves on to the next package.
						if (www.error != null) {
								Debug.Log ("Error .. " + www.error);
								haltEverything = true;
						} else {
								
								log ("Done.." + tex.texelSize);
								if (tex != null) {
										www.LoadImageIntoTexture (tex);
										if(!ApplicationPackage.Equals(packages[i]))
												promotionalSprites.Add (new CustomSprite (tex, packages [i]));
								}
						}
				}
				 Debug.Log("Promotions"+promotionalSprites.Count);

				log ("Packages::" + packages.Count);
		
				// Rotation begins only after every package has been tried, with the first switch
				// after three seconds.
				InvokeRepeating ("verifyTextures", 3f, 3f);
		}
	
		IEnumerator start ()
		{
				Debug.Log ("CustomCrossPromoStarted..");
				platform = "Android";
		
		
				if (promotionalSprites == null) {
						promotionalSprites = new List <CustomSprite> ();
				} 

				// This list belongs to the instance and is recreated on each enable, so each
				// package's impression is reported at most once per enable.
				packageCheck = new List <string> ();
		
				if (promotionalSprites.Count == 0) {
						string URL;
						if (is3DGame) {
								URL = "http://crosspromo.example/cupcakemania/CrossPromotion/" + platform + "/Settings/crossPromo.txt";
						} else {
								URL = "http://crosspromo.example/cupcakemania/CrossPromotion/2D/" + platform + "/Settings/crossPromo.txt";
						}

						WWW w = new WWW (URL);
						yield return w;
		
						if (w.error != null) {
								Debug.Log ("Error .. " + w.error);
								haltEverything = true;
						} else {
								// Splitting on both CR and LF with empty entries removed handles
								// either line ending; for example, "a\r\n\r\nb" gives ["a", "b"].
								packages = new List <string> (w.text.Split (new string[]{
										"\r",
										"\n"
								}, System.StringSplitOptions.RemoveEmptyEntries));
				
								if (packages.Count > 0) {
										StartCoroutine (makeTextures ());
								}
						}
			
				} else {
						InvokeRepeating ("verifyTextures", 3f, 3f);
				}
		}
	
		void OnEnable ()
		{
				StartCoroutine (start ());
		}
	
		void OnDisable ()
		{
				CancelInvoke ("verifyTextures");
		}
	
		void verifyTextures ()
		{
				try {
						// The index wraps to the start after the last sprite: with three sprites
						// it runs 0, 1, 2, 0. With no sprites it still reaches 0, and the indexing
						// throws, which the outer catch logs.
						if (currentPromotionIndex >= promotionalSprites.Count - 1) {
								currentPromotionIndex = -1;
						}
			
						currentPromotionIndex++;
						log (currentPromotionIndex + string.Empty);

						// Opaque white leaves the sprite's own colours unchanged.
						GetComponent<Image>().color  = new Color (1, 1, 1, 1);
						GetComponent<Image>().sprite = promotionalSprites [currentPromotionIndex]._sprite;
			
						log ("verifyTextures " + currentPromotionIndex + " SIZE" + promotionalSprites.Count);
			
			
			
						try {

								StartCoroutine (updateImpressionsCounter ());
			
						} catch (System.Exception e) {
			
						}

			
				} catch (System.Exception e) {
						Debug.Log ("Error in verifyTextures:" + e.ToString ());
				}
		
		}

		/// <summary>
		/// The body is empty, so every log call in this class does nothing.
		/// </summary>
		void log (string msg)
		{
		}
	
		public void onClick ()
		{
				try {
						StartCoroutine (updateClickCounter ());
				} catch (System.Exception e) {
			
				}
		
		
				// Opens the store page of the icon currently shown.
				Application.OpenURL ("http://play.google.com/store/apps/details?id=" + promotionalSprites [currentPromotionIndex]._package);
	
				

				try {
					ConsoliPELDERIXUtills.logScreen("CustomCrossPromotionClicked");
				}catch (System.Exception e) {
					
				}
		}
	
		IEnumerator updateClickCounter ()
		{
				string s = "http://crosspromo.example/ads_mgmt/controllers/set_ads_stats.php?" +
						"package_id=" + promotionalSprites [currentPromotionIndex]._package + "&click=1" +
						"&impression=0";
				log (s);
				WWW www= new WWW (s);
				yield return www;
		}
	
		IEnumerator updateImpressionsCounter ()
		{
				if (packageCheck.Contains (promotionalSprites [currentPromotionIndex]._package) == false) {
						string s = "http://crosspromo.example/ads_mgmt/controllers/set_ads_stats.php?" +
								"package_id=" + promotionalSprites [currentPromotionIndex]._package + "&click=0" +
								"&impression=1";
						log (s);
						WWW www= new WWW (s);
						packageCheck.Add (promotionalSprites [currentPromotionIndex]._package);
						yield return www;
				}
		}
	}
	
	class CustomSprite
	{
		public Sprite  _sprite;
	
		public string _package;
	
		public CustomSprite (Texture2D tex, string package)
		{
				// The sprite covers the whole texture and has a centred pivot.
				_sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (0.5f, 0.5f));
				_package = package;
		}
	}
}
