/*
 * Runs the store screen. Start hooks up the back button and the three pack buttons, adds a
 * StoreScript component and listens for its success event, and labels each pack with its amount. A
 * pack button plays a click, logs an analytics event and asks StoreScript to buy that product. On
 * success the amount is added to the saved TotalEarning, the product is consumed through
 * GoogleIAB, and the gun selection scene loads.
 */
using UnityEngine;

public class StoreManager : MonoBehaviour {

	public GameObject backButton;
	public GameObject smallPackPurchase;
	public GameObject mediumPackPurchase;
	public GameObject largePackPurchase;
	public TextMesh smallCost;
	public TextMesh mediumCost;
	public TextMesh largeCost;
	private int small;
	private int medium;
	private int large;
	public StoreScript storeScriptObject;
	public AudioSource audioSource;
	public AudioClip clickSound;
	// Use this for initialization
	void Start () {
		backButton.GetComponent<DialogButton>().TouchDown_Click_Event += backButtonPressed;
		smallPackPurchase.GetComponent<DialogButton>().TouchDown_Click_Event += smallPackButtonClicked;
		mediumPackPurchase.GetComponent<DialogButton>().TouchDown_Click_Event += mediumPackButtonClicked;
		largePackPurchase.GetComponent<DialogButton>().TouchDown_Click_Event += largePackButtonClicked;

		small =  GameConstants.smallPack;
		medium = GameConstants.mediumPack;
		large = GameConstants.largePack;
		// This overwrites any StoreScript set in the inspector with a new component on this
		// object. The success handler has to be subscribed to this new instance.
		storeScriptObject = this.gameObject.AddComponent<StoreScript>();
		storeScriptObject.OnSuccessfullPurchase_Event += inAppSuccessEvent;


		// The label shows the same value that a purchase adds to TotalEarning, so a pack of 100
		// reads "100$".
		smallCost.text = small+"$";
		mediumCost.text = medium+"$";
		largeCost.text = large+"$";
	}
	
	public void backButtonPressed(GameObject sender){

		audioSource.PlayOneShot (clickSound);

		if (GameConstants.comeToStoreFromMainMenu) 
			{
				// The flag is cleared when it is used, so a later visit that comes from gun
				// selection returns there.
				GameConstants.comeToStoreFromMainMenu = false;
				Application.LoadLevel ("Main Menu");	
			}else{
				Application.LoadLevel ("GunSelection");	
			}
	}

	public void smallPackButtonClicked(GameObject sender){
		audioSource.PlayOneShot (clickSound);

		FlurryAgent.Instance.logEvent ("Small Pack Button Clicked");
		storeScriptObject.PurchaseProduct(GameConstants.inAppStringForSmallPack);
	}
	public void mediumPackButtonClicked(GameObject sender){
		audioSource.PlayOneShot (clickSound);
		FlurryAgent.Instance.logEvent ("Medium Pack Button Clicked");
		storeScriptObject.PurchaseProduct(GameConstants.inAppStringForMediumPack);
	}
	public void largePackButtonClicked(GameObject sender){
		audioSource.PlayOneShot (clickSound);
		FlurryAgent.Instance.logEvent ("Large Pack Button Clicked");
		storeScriptObject.PurchaseProduct(GameConstants.inAppStringForLargePack);
	}

	public void inAppSuccessEvent(string sku_Id)
	{
		// An unrecognised sku leaves amount at 0. The code still saves, consumes the product and
		// loads gun selection.
		int amount = 0;
		if (sku_Id == GameConstants.inAppStringForSmallPack) {
			FlurryAgent.Instance.logEvent("Small Pack Purchased");
			amount = small;
		} else if(sku_Id == GameConstants.inAppStringForMediumPack){
			FlurryAgent.Instance.logEvent("Medium Pack Purchased");
			amount = medium;

		} else if(sku_Id == GameConstants.inAppStringForLargePack){
			FlurryAgent.Instance.logEvent("Large Pack Purchased");
			amount = large;
		}

		// GetInt returns 0 for a missing key, so the first purchase starts counting from zero.
		PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") + amount);
		PlayerPrefs.Save ();
		// Consuming the purchase allows the same pack to be bought again.
		GoogleIAB.consumeProduct(sku_Id);
		Application.LoadLevel ("GunSelection");
	}

}
