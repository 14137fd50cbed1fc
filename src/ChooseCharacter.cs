/*
 * Drives a character-select screen with four slots. Start instantiates one model per prefab at a
 * shared spot, keeps them in characterListed, and leaves only the first active and rotating.
 * chooseCharacter shows the chosen model, writes its name and price from the arrays at the same
 * index, and shows only its own character button. Slot 0 hides every buy button, while slots 1 to
 * 3 show their own.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ChooseCharacter : MonoBehaviour
{
    public int chooseNumber;
    /// <summary>
    /// Characters, characterName, priceCharacter, characterButton and buyButton must each hold at
    /// least four entries, because indexes 0 to 3 are read directly.
    /// </summary>
    int amountCharacter = 4;
    public GameObject[] Characters;
    /// <summary>
    /// Filled by setCharacter in prefab order, so index i is the model cloned from Characters[i].
    /// </summary>
    public List<GameObject> characterListed = new List<GameObject>();
    private GameObject character;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI priceText;
    public string[] characterName;
    public string[] priceCharacter;
    public GameObject[] characterButton;
    public GameObject[] buyButton;
    // Start is called before the first frame update
    void Start()
    {
        setCharacter();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void chooseCharacter(int chooseOne)
    {
        // A value outside 0 to 3 only updates chooseNumber and leaves the screen unchanged.
        chooseNumber = chooseOne;
        if(chooseNumber == 0)
        {
            characterListed[chooseNumber].gameObject.SetActive(true);
            nameText.text = characterName[chooseNumber];
            priceText.text = priceCharacter[chooseNumber];
            // Slot 0 never shows a buy button, and its model's children are not switched.
            buyButton[chooseNumber].gameObject.SetActive(false);
            // Each branch hides the other three models, buttons and buy buttons by hard-coded
            // index, so adding a slot means editing every branch.
            characterListed[1].gameObject.SetActive(false);
            characterListed[2].gameObject.SetActive(false);
            characterListed[3].gameObject.SetActive(false);

            characterButton[chooseNumber].gameObject.SetActive(true);
            characterButton[1].gameObject.SetActive(false);
            characterButton[2].gameObject.SetActive(false);
            characterButton[3].gameObject.SetActive(false);

            buyButton[1].gameObject.SetActive(false);
            buyButton[2].gameObject.SetActive(false);
            buyButton[3].gameObject.SetActive(false);
            

        }
        if (chooseNumber == 1)
        {
            characterListed[chooseNumber].gameObject.SetActive(true);
            // For slots 1 to 3, the model's child 0 is hidden and child 1 shown.
            characterListed[chooseNumber].transform.GetChild(0).gameObject.SetActive(false);
            characterListed[chooseNumber].transform.GetChild(1).gameObject.SetActive(true);
            nameText.text = characterName[chooseNumber];
            priceText.text = priceCharacter[chooseNumber];
            buyButton[chooseNumber].gameObject.SetActive(true);

            characterListed[0].gameObject.SetActive(false);
            characterListed[2].gameObject.SetActive(false);
            characterListed[3].gameObject.SetActive(false);

            characterButton[chooseNumber].gameObject.SetActive(true);
            characterButton[0].gameObject.SetActive(false);
            characterButton[2].gameObject.SetActive(false);
            characterButton[3].gameObject.SetActive(false);

            buyButton[0].gameObject.SetActive(false);
            buyButton[2].gameObject.SetActive(false);
            buyButton[3].gameObject.SetActive(false);

        }
        if (chooseNumber == 2)
        {
            characterListed[chooseNumber].gameObject.SetActive(true);
            characterListed[chooseNumber].transform.GetChild(0).gameObject.SetActive(false);
            characterListed[chooseNumber].transform.GetChild(1).gameObject.SetActive(true);
            nameText.text = characterName[chooseNumber];
            priceText.text = priceCharacter[chooseNumber];

            characterListed[0].gameObject.SetActive(false);
            characterListed[1].gameObject.SetActive(false);
            characterListed[3].gameObject.SetActive(false);

            characterButton[chooseNumber].gameObject.SetActive(true);
            characterButton[0].gameObject.SetActive(false);
            characterButton[1].gameObject.SetActive(false);
            characterButton[3].gameObject.SetActive(false);

            buyButton[chooseNumber].gameObject.SetActive(true);
            buyButton[0].gameObject.SetActive(false);
            buyButton[1].gameObject.SetActive(false);
            buyButton[3].gameObject.SetActive(false);
        }
        if (chooseNumber == 3)
        {
            characterListed[chooseNumber].gameObject.SetActive(true);
            characterListed[chooseNumber].transform.GetChild(0).gameObject.SetActive(false);
            characterListed[chooseNumber].transform.GetChild(1).gameObject.SetActive(true);
            nameText.text = characterName[chooseNumber];
            priceText.text = priceCharacter[chooseNumber];

            characterListed[0].gameObject.SetActive(false);
            characterListed[1].gameObject.SetActive(false);
            characterListed[2].gameObject.SetActive(false);

            characterButton[chooseNumber].gameObject.SetActive(true);
            characterButton[0].gameObject.SetActive(false);
            characterButton[1].gameObject.SetActive(false);
            characterButton[2].gameObject.SetActive(false);

            buyButton[chooseNumber].gameObject.SetActive(true);
            buyButton[0].gameObject.SetActive(false);
            buyButton[1].gameObject.SetActive(false);
            buyButton[2].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Called from Start; each call appends another four models to characterListed.
    /// </summary>
    public void setCharacter()
    {
        for (int i = 0; i < amountCharacter; i++)
        {
            // Each clone is named Char0 to Char3 and moved to (1, 0.5, 3.5), so all four overlap
            // and only the active one is visible.
            character = Instantiate(Characters[i], transform.position, Quaternion.identity);
            character.transform.position = new Vector3(1f, 0.5f, 3.5f);
            character.transform.name = "Char" + i;
            characterListed.Add(character);

            if(i > 0)
            {
                // chooseNumber is used as the loop index here, so it ends at 3 after Start even
                // though slot 0 is the one shown.
                chooseNumber = i;
                characterListed[chooseNumber].gameObject.SetActive(false);
                // Hidden models also stop auto-rotating, and chooseCharacter does not turn
                // characterDisplay back on.
                character.transform.GetComponent<characterDisplay>().enabled = false;
            }


        }
    }
}
