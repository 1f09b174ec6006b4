/*
 * Shows a battle-failure dialog through UTB_Dialog. Opening it clears UTB_Constants.isDailogue and
 * calls setInfo, and closing it restores isDailogue and clears isDailogueOpen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_FailureDialog : UTB_Dialog {
	public Text earnCash;
	public Text earngems;

	//---------------------------------------------------------
	public void OpenDialog()
	{
		base.OpenDialog();
		gameObject.SetActive(true);
		UTB_Constants.isDailogue = false;
		setInfo();
	}

	//---------------------------------------------------------
	public void setInfo()
	{
	}

	//---------------------------------------------------------
	public void CloseDialog()
	{
		// Clears both global dialog flags before hiding this object.
		base.CloseDialog();
		UTB_Constants.isDailogue = true;
		UTB_Constants.isDailogueOpen = false;
		gameObject.SetActive(false);
	}

	public void onMenuPRESSED()
	{
	}

	//-------------------------- RETRY BUTTON ----------------------
	public void onRtryPRESSED()
	{
	}

	//--------------------------WATCH VIDEO ----------------------
	public void onWatchVedioPRESSED()
	{
	}
}
