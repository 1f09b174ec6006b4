using UnityEngine;

// The garage's in-app screen: the coin or cash packs page, and buying a cash pack through InAppHandler.
public class InAppPanel : MonoBehaviour
{
    public GameObject coinsPage;
    public GameObject cashPage;
    public string[] cashProducts;
    public int[] cashAmounts;

    void onGetCoins()
    {
        coinsPage.SetActive(true);
        cashPage.SetActive(false);
    }

    void onGetCash()
    {
        coinsPage.SetActive(false);
        cashPage.SetActive(true);
    }

    public void OnCashPackPressed(int pack)
    {
        InAppHandler.Purchase_Cash(cashProducts[pack], cashAmounts[pack]);
    }
}
