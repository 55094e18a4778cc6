/*
 * Turns each configured coin-pack button into a purchase trigger. At Start each button is labelled
 * with the price the Purchaser reports for its product ID, and its click is rewired to play the
 * button sound and buy that product. It also claims the Purchaser's shared purchase event, so any
 * completed purchase plays the coin sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddCoinMenuManager : MonoBehaviour
{
    [System.Serializable]
    public class AddCoinMenuButton
    {
        public GameObject button;
        public string productID;
    };

    public AddCoinMenuButton[] buttons;

    void Start()
    {
        // Clearing first drops listeners that other screens put on this shared event, and the new
        // handler ignores which product was bought.
        Purchaser.Instance.purchaseEvent.RemoveAllListeners();
        Purchaser.Instance.purchaseEvent.AddListener((string productID) => {
            SEPlayer.Instance.PlayAddCoin();
        });

        foreach (var button in buttons)
        {
            var productID = button.productID;
            // ボタン
            button.button.GetComponentInChildren<Text>().text = Purchaser.Instance.GetPriceProductID(productID);
            Button buttonComponent = button.button.GetComponent<Button>();
            buttonComponent.onClick.RemoveAllListeners();
            buttonComponent.onClick.AddListener(() => {
                SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kStandard, SEPlayer.Key.kSystemButton, true);
                Purchaser.Instance.BuyProductID(productID);
            });
        }
    }
}
