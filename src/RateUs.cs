/*
 * Counts how many times this component has started, storing the total under the "RateUs" key, and
 * shows a rating panel on the 5th, 10th, 20th, 30th and 50th start. Giving a rating opens the
 * store link; giving a rating or cancelling hides the panel 0.3 s later.
 */
using UnityEngine;

public class RateUs : MonoBehaviour
{
	public int countRateUs = 0;
	public int getCountRate;
	public GameObject RateUsPanelUI;
	public string ANDROID_RATE_URL = "market://details?id=com.example.runnergame";
	public bool cancel;
	float timerCancel;

	// Start is called before the first frame update
	void Start()
	{
		RateUsPanelUI.SetActive(false);

		countRateUs++;
		// GetInt returns 0 when the key is missing, so the first start stores 1.
		getCountRate = PlayerPrefs.GetInt("RateUs");
		getCountRate += countRateUs;
		PlayerPrefs.SetInt("RateUs", getCountRate);

		if (getCountRate == 5 || getCountRate == 10 || getCountRate == 20 || getCountRate == 30 || getCountRate == 50)
		{
			openPanelRate();
		}

	}

	// Update is called once per frame
	void Update()
	{
		if(getCountRate >= 80)
        {
			countRateUs = 0;
        }
		if (cancel)
		{
			timerCancel += Time.deltaTime;
			if (timerCancel >= 0.3f)
			{
				RateUsPanelUI.SetActive(false);
				// Parking the timer past 0.3 while cancel is cleared means openPanelRate must
				// reset it before the next hide.
				timerCancel = 1f;
				cancel = false;
			}
		}

	}
	public void giveRate()
	{
		Application.OpenURL(ANDROID_RATE_URL);
		cancelRate();
	}
	public void openPanelRate()
	{

		RateUsPanelUI.SetActive(true);
		cancel = false;
		timerCancel = 0;

	}

	public void cancelRate()
	{
		cancel = true;
		

	}
}
