/*
 * Dialog for refilling energy with gems: a refill press shows a confirmation with the gem cost,
 * and confirming requests the refill offer when the player has enough gems. Opening and closing
 * toggle the shared dialog flags in UTB_Constants.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_GetEnergy : UTB_Dialog {
    public GameObject VerificationDialog;
    public Text message;

    public void OpenDialog()
    {
        base.OpenDialog();    
        this.gameObject.SetActive(true);
        UTB_Constants.isDailogue = false;
    }

    public void CloseDialog()
    {
        UTB_GAController.DesignEvent("TopHud:EnergyRefill:Cancel");
        base.CloseDialog();
        UTB_Constants.isDailogue = true;
        UTB_Constants.isDailogueOpen = false;
        this.gameObject.SetActive(false);
    }

    public void OnRefillPressed()
    {
        UTB_GAController.DesignEvent("TopHud:EnergyRefill:Refill");
        UTB_PlayerController.getHud().OnButtonPressedSound();
        UTB_PlayerInfoBO mPlayer = UTB_PlayerController.getPlayerInfo();
        // The gem cost equals the missing energy; e.g. max 100 and current 60 asks for 40 gems. At
        // full energy nothing is shown.
        float fill = mPlayer.max_energy - mPlayer.current_energy;
        if (fill > 0)
        {
            message.text = "Are you sure you want to refill your Energy by " + fill + " Gems";
            VerificationDialog.SetActive(true);
        }
    }

    public void OnVerifyClick()
    {
        UTB_GAController.DesignEvent("TopHud:EnergyRefill:Refill:Confirm");
        UTB_PlayerController.getHud().OnButtonPressedSound();
        UTB_PlayerInfoBO mPlayer = UTB_PlayerController.getPlayerInfo();
        float fill = mPlayer.max_energy - mPlayer.current_energy;
        // The cost is recomputed from current values; with too few gems the confirmation stays
        // open and nothing happens.
        if (UTB_PlayerController.getPlayerInfo().gems >= fill)
        {
            VerificationDialog.SetActive(false);
            CloseDialog();
            // The offer request is built from the current energy value.
            UTB_PlayerController.getBaseController().AvailOffer(new UTB_GameOfferReqBO(UTB_PlayerController.getPlayerInfo().current_energy));
        }

    }

    public void VerifyCancel()
    {
        UTB_GAController.DesignEvent("TopHud:EnergyRefill:Refill:Cancel");
        UTB_PlayerController.getHud().OnButtonPressedSound();
        VerificationDialog.SetActive(false);
    }

    public void OnCancelPressed()
    {
        UTB_PlayerController.getHud().OnButtonPressedSound();
        CloseDialog();
    }

    public void OnWatchVedioPressed()
    {
        
    }
}
