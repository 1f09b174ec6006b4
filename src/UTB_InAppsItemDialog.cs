/*
 * Store dialog that lists in-app purchase offers followed by game offers as cards in one
 * horizontal scroll row. The two-list OpenDialog stores the offer lists and sets the back button
 * before the plain OpenDialog builds the row, which reads both lists. Closing destroys the cards
 * and resets the shared dialog flags; going back also reactivates the dialog popped from
 * UTB_DailogStack.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UTB_InAppsItemDialog : UTB_Dialog {

    private List<UTB_InappOfferBO> INAPP_OFFERS;
    private List<UTB_GameOfferBO> GAME_OFFERS;

    //ifthis is true than back button is hide
    public GameObject BackButton;





    //for horizontal scroll bar
    public GameObject content;
    private Vector3 itemposition;
    public float PanelWidth;
    public float margen;

    public void OpenDialog()
    {
        base.OpenDialog();
        UTB_Constants.isDailogue = false;
        this.gameObject.SetActive(true);
        setDialogInfo();// setting UI according to data
    }

    
    private void  setDialogInfo()
    {
        // The width covers both lists together, since both card kinds share one row.
        float width = Scroller.getScollerWidth(INAPP_OFFERS.Count + GAME_OFFERS.Count, PanelWidth, margen);
        RectTransform pannelRect = content.transform.GetComponent<RectTransform>();
        pannelRect.sizeDelta = new Vector2(width, pannelRect.sizeDelta.y);

        // Cards start 100 units right of the left edge and step 170 apart; e.g. width 600 with
        // three cards places them at -200, -30 and 140.
        float posX = (width / 2 * -1) + 100;
        itemposition = new Vector3(posX, 0, 0);

        // Old cards are cleared after the width is set but before new ones are added.
        ClearParent();

        foreach (UTB_InappOfferBO subitem in INAPP_OFFERS)
        {



            {
                GameObject card = Instantiate(Resources.Load("InApps", typeof(GameObject))) as GameObject;
                card.transform.SetParent(content.transform, false);

                card.transform.localPosition = itemposition;
                itemposition.x = itemposition.x + 170;
                card.transform.localScale = new Vector3(1, 1, 1);

                card.GetComponent<UTB_StoreInappUI>().setSubItemInfo(subitem);

                // Each card keeps a reference to this dialog.
                card.GetComponent<UTB_StoreInappUI>().setReference(this.GetComponent<UTB_InAppsItemDialog>());


            }
        }

        // Game offer cards continue from the last in-app card's position.
        foreach (UTB_GameOfferBO subitem in GAME_OFFERS)
        {



            {
                GameObject card = Instantiate(Resources.Load("GameOffers", typeof(GameObject))) as GameObject;
                card.transform.SetParent(content.transform, false);

                card.transform.localPosition = itemposition;
                itemposition.x = itemposition.x + 170;
                card.transform.localScale = new Vector3(1, 1, 1);

                card.GetComponent<UTB_StoreGameOffersUI>().setSubItemInfo(subitem);

                card.GetComponent<UTB_StoreGameOffersUI>().setReference(this.GetComponent<UTB_InAppsItemDialog>());


            }
        }
    }
    public void ClearParent()
    {
        int childCount = content.transform.childCount;

        for (int i = childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(content.transform.GetChild(i).gameObject);
        }

    }
    public void CloseDialog()
    {
        base.CloseDialog();
        UTB_Constants.isDailogue = true;
        UTB_Constants.isDailogueOpen = false;
        ClearParent();
        this.gameObject.SetActive(false);
    }

    public void OpenDialog(List<UTB_InappOfferBO> INAPP_OFFERS, List<UTB_GameOfferBO> GAME_OFFERS,bool IsHud )
    {
        // Opened from the HUD the back button is hidden; otherwise it is shown.
        if (IsHud)
        {
            BackButton.SetActive(false);
        }
        else
        {
            BackButton.SetActive(true);
        }
        this.INAPP_OFFERS = INAPP_OFFERS;
        this.GAME_OFFERS = GAME_OFFERS;
        OpenDialog();
    }
    public void OnBAckToStore()
    {

        CloseDialog();
        // Reopens whatever dialog object was last pushed onto the stack.
        UTB_DailogStack.ob.Pop().SetActive(true);
    }

}
