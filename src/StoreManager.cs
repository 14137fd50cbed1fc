/*
 * Handles completed in-app purchases by product id. Each helmet pack adds its amount to the
 * "COINS" value stored in PlayerPrefs and opens a success panel that shows the new total. The
 * "nothing" id only shows a welcome message, and unknown ids are only logged. Update copies the
 * stored count into helmet every frame, and closeNotif hides the panel again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using TMPro;
using UnityEngine.Advertisements;

public class StoreManager : MonoBehaviour {

	public int totalCoins;

	private string notificationText;
	public TextMeshProUGUI notificationTextUI;
	public TextMeshProUGUI successcoinsTextUI;
	public GameObject notificationSuccessPanel;
	public GameObject buttonAds;
	public int AdsStatus;
	public int helmet;

	public bool hasAds = true;
	// Use this for initialization
	public void Start () {
		
	}


	// Update is called once per frame
	public void Update () {
		// Reading PlayerPrefs every frame keeps helmet equal to the stored count after any
		// purchase.
		helmet = PlayerPrefs.GetInt("COINS");
	}

	public void OnPurchaseCompleted(Product product)
	{
		// A null product changes nothing and shows no panel.
		if (product != null)
		{
			switch (product.definition.id)
			{
				case "helmet.1000":
					// The pack amount is added to the stored value and written back; 250 stored
					// becomes 1250, and a missing key reads as 0.
					totalCoins = PlayerPrefs.GetInt("COINS")+1000;
					PlayerPrefs.SetInt("COINS", totalCoins);
					notificationText = "Success added 1000 helmet!";
					notificationTextUI.text = notificationText;
					notificationSuccessPanel.SetActive(true);
					// The total shown is read back from PlayerPrefs after the write, so the panel
					// displays the saved value.
					successcoinsTextUI.text = "You have "+PlayerPrefs.GetInt("COINS")+" helmet now.";
					print("You have successfully purchased 1000 helmet!");
					break;
				case "helmet.5000":
					totalCoins = PlayerPrefs.GetInt("COINS")+5000;
					PlayerPrefs.SetInt("COINS", totalCoins);
					notificationText = "Success added 5000 helmet!";
					notificationTextUI.text = notificationText;
					notificationSuccessPanel.SetActive(true);
					successcoinsTextUI.text = "You have "+PlayerPrefs.GetInt("COINS")+" helmet now.";
					print("You have successfully purchased 5000 helmet!");
					break;
				case "helmet.10000":
					totalCoins = PlayerPrefs.GetInt("COINS")+10000;
					PlayerPrefs.SetInt("COINS", totalCoins);
					notificationText = "Success added 10000 helmet!";
					notificationTextUI.text = notificationText;
					notificationSuccessPanel.SetActive(true);
					successcoinsTextUI.text = "You have "+PlayerPrefs.GetInt("COINS")+" helmet now.";
					print("You have successfully purchased 10000 helmet!");
					break;
				case "helmet.20000":
					totalCoins = PlayerPrefs.GetInt("COINS")+20000;
					PlayerPrefs.SetInt("COINS", totalCoins);
					notificationText = "Success added 20000 helmet!";
					notificationTextUI.text = notificationText;
					notificationSuccessPanel.SetActive(true);
					successcoinsTextUI.text = "You have "+PlayerPrefs.GetInt("COINS")+" helmet now.";
					print("You have successfully purchased 20000 helmet!");
					break;
				case "helmet.30000":
					totalCoins = PlayerPrefs.GetInt("COINS")+30000;
					PlayerPrefs.SetInt("COINS", totalCoins);
					notificationText = "Success added 30000 helmet!";
					notificationTextUI.text = notificationText;
					notificationSuccessPanel.SetActive(true);
					successcoinsTextUI.text = "You have "+PlayerPrefs.GetInt("COINS")+" helmet now.";
					print("You have successfully purchased 30000 helmet!");
					break;
				// This id changes no coins; it only reuses the panel for a greeting.
				case "nothing":
					notificationText = "Welcome!!";
					notificationTextUI.text = notificationText;
					notificationSuccessPanel.SetActive(true);
					successcoinsTextUI.text = "Enjoy your time!";
					break;
				default:
					print("Sorry, this pack is not defined");
					break;
			}
		}
	}

	/// <summary>
	/// Hides the success panel that OnPurchaseCompleted opens.
	/// </summary>
	public void closeNotif()
	{
		notificationSuccessPanel.SetActive(false);
	}
}
