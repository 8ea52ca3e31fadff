/*
 * Tests the weapon shop and the equipment selectors. OpenShop builds four cards, each with an
 * inactive tick (tag "time") as child 0 and a buy button as child 1, and calling it again reopens
 * the scene to check what PlayerPrefs kept. The second test adds an extra weapon to a melee
 * level's player and checks that the selected one becomes the hero's sword and holster and that
 * fighting with it turns off the fist colliders.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : TestBase
{
	WeaponsSelection shop;
	GameObject[] cards;

	void OpenShop ()
	{
		Load (() => {
			cards = new GameObject[4];
			var buttons = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				// Card names, and the names of their buy buttons, run from 1 to 4.
				cards[i] = Make ((i + 1).ToString (), null, "Untagged");
				Make ("Tick", cards[i], "time", false);
				buttons[i] = Make ((i + 1).ToString (), cards[i]);
			}
			shop = With<WeaponsSelection> (Make ("Shop"), s => {
				s.BuyButtons = buttons; s.NextBtn = Make ("Next"); s.Loading = Make ("Loading", null, "Untagged", false);
				s.CoinsText = With<Text> (Make ("Coins"));
			});
			With<AudioSource> (shop.gameObject);
		}, 3, "WeaponSelection");
	}

	[Fact]
	public void Shop_BuysWithCoins_KeepsPurchases_PicksOnlyOwnedWeapons_OnlyAShownVideoPays ()
	{
		PlayerPrefs.SetInt ("Coins", 500);
		OpenShop ();
		// The first card's buy button is hidden from the start.
		Assert.False (cards[0].transform.GetChild (1).gameObject.activeSelf);
		Assert.Equal ("500", shop.CoinsText.text);

		// Card 3 is not bought at 500 coins, so its button stays up; card 2 is, taking 400 and
		// leaving 100.
		shop.BuyBtn (cards[2].transform.GetChild (1).gameObject);
		shop.BuyBtn (cards[1].transform.GetChild (1).gameObject);
		Assert.Equal ("100", shop.CoinsText.text);
		Assert.False (cards[1].transform.GetChild (1).gameObject.activeSelf);
		Assert.True (cards[2].transform.GetChild (1).gameObject.activeSelf);

		// Selecting unbought card 3 keeps Next hidden; selecting card 2 shows Next and its tick
		// and stores WeaponNum 2 and SelectedWeapon 1.
		shop.CarSelectButtonClick (cards[2]);
		Assert.False (shop.NextBtn.activeSelf);
		shop.CarSelectButtonClick (cards[1]);
		Assert.True (shop.NextBtn.activeSelf && cards[1].transform.GetChild (0).gameObject.activeSelf);
		Assert.Equal ((2, 1), (WeaponsSelection.WeaponNum, PlayerPrefs.GetInt ("SelectedWeapon")));

		// A shown video adds 100 coins.
		shop.VideoButtonClicked ();
		Assert.Equal ("200", shop.CoinsText.text);
		// Next sets backFromGame and loads level "0".
		shop.BtnNext ();
		Assert.True (MainMenu.backFromGame);
		Assert.Equal ("0", Application.levelsLoaded[0]);

		// After reopening, card 2 is still bought but SelectedWeapon reads 0.
		OpenShop ();
		Assert.False (cards[1].transform.GetChild (1).gameObject.activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt ("SelectedWeapon"));
		shop.VideoButtonClicked ();
		Assert.Equal (300, PlayerPrefs.GetInt ("Coins"));
		// Both videos are recorded as "video 6"; once none is available, the coins stay at 300.
		Assert.Equal (new[] { "video 6", "video 6" }, ConsoliAds.Instance.shown);
		ConsoliAds.Instance.videoAvailable = false;
		shop.VideoButtonClicked ();
		Assert.Equal (300, PlayerPrefs.GetInt ("Coins"));

		// At 700 coins card 4 costs all 700; after reopening it is still bought, and selecting it
		// stores 4 and 3 with 0 coins shown.
		PlayerPrefs.SetInt ("Coins", 700);
		shop.BuyBtn (cards[3].transform.GetChild (1).gameObject);
		OpenShop ();
		Assert.False (cards[3].transform.GetChild (1).gameObject.activeSelf);
		shop.CarSelectButtonClick (cards[3]);
		Assert.Equal ((4, 3, "0"), (WeaponsSelection.WeaponNum, PlayerPrefs.GetInt ("SelectedWeapon"), shop.CoinsText.text));
	}

	[Fact]
	public void Equipment_SavedChoiceShowsItsItem_PlayerTakesTheSelectedWeapon ()
	{
		// With these saved values, both weapon items end active, only the second shirt shows, and
		// the skin takes the third texture.
		PlayerPrefs.SetInt ("SelectedWeapon", 1);
		PlayerPrefs.SetInt ("SelectedShirt", 0);
		EnableSeletedItem weapons = null, shirts = null, skin = null;
		Load (() => {
			weapons = With<EnableSeletedItem> (Make ("Weapons"), e => { e.ItemPlayerPrefName = "Weapon"; e.Items = new[] { Make ("Bat"), Make ("Axe", null, "Untagged", false) }; });
			shirts = With<EnableSeletedItem> (Make ("Shirts"), e => { e.ItemPlayerPrefName = "Shirt"; e.Items = new[] { Make ("Red"), Make ("Blue", null, "Untagged", false) }; });
			var body = Make ("Body");
			With<SkinnedMeshRenderer> (body);
			skin = With<EnableSeletedItem> (body, e => { e.TextureType = true; e.ItemPlayerPrefName = "Skin"; e.TextureItems = new Texture[] { new Texture2D (1, 1), new Texture2D (1, 1), new Texture2D (2, 2) }; });
		});
		Assert.True (weapons.Items[0].activeSelf && weapons.Items[1].activeSelf);
		Assert.Equal ((false, true), (shirts.Items[0].activeSelf, shirts.Items[1].activeSelf));
		Assert.Same (skin.TextureItems[2], skin.GetComponent<SkinnedMeshRenderer> ().material.mainTexture);

		var level = Play (2, "Guard");
		var player = level.Player.GetComponent<ActiveWeapon> ();
		var axe = Make ("Axe", level.Player);
		With<BoxCollider> (axe);
		With<WeaponHit> (axe);
		var holster = Make ("AxeHolster", level.Player);
		With<MeshRenderer> (holster).enabled = false;
		// The weapon and holster arrays are replaced so that index 1 holds the new axe, which
		// SelectedWeapon(2) picks.
		player.playerWeapons = new[] { player.BatWeapon, axe };
		player.playerWeaponHolsters = new[] { player.BatWeaponHolster, holster };
		player.SelectedWeapon (2);
		player.ShowWeapon ();
		player.ShowShield ();
		Assert.Same (axe, level.Player.GetComponent<HeroCtrl> ().weapons.sword_Hand);
		Assert.Same (holster, level.Player.GetComponent<HeroCtrl> ().weapons.sword_Holster);
		Assert.True (holster.GetComponent<MeshRenderer> ().enabled && player.Shield.activeSelf);
		// With Sword set, one step turns on the axe's collider and WeaponHit and turns off every
		// hand collider.
		level.Player.GetComponent<Animator> ().SetBool ("Sword", true);
		level.Step ();
		Assert.True (axe.GetComponent<Collider> ().enabled && axe.GetComponent<WeaponHit> ().enabled);
		Assert.All (level.PlayerHands, h => Assert.False (h.GetComponent<Collider> ().enabled));
	}
}
