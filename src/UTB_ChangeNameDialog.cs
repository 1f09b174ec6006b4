/*
 * Lets the player rename their base. The dialog opens pre-filled with the stored name if it has
 * been changed before, or with the Google Play Games name otherwise. Once name_change_count
 * reaches 2, the input is disabled. Continue rejects blank input without a message, shows a
 * validation message, or opens a confirmation. Verify stores the name in the player info and
 * passes it to the base controller.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class UTB_ChangeNameDialog : UTB_Dialog
{
	public GameObject VerificationDialog;
	public Text message;
	public InputField input;
	string EnteredName;
	public Text BottomMessage;
	bool limitExceeded;

	public void OpenDialog()
	{
		base.OpenDialog ();
		gameObject.SetActive (true);
		// UTB_Constants.isDailogue is false while this dialog is open and is set back to true in
		// CloseDialog.
		UTB_Constants.isDailogue = false;

		if(UTB_PlayerController.getPlayerInfo().name_change_count >0) 
		input.text = UTB_PlayerController.getPlayerInfo().name;
        else
		input.text = UTB_GPGSManager.PlayerName;
        if (UTB_PlayerController.getPlayerInfo().name_change_count == 2) {
			BottomMessage.text = "Your name change limit has exceeded".ToUpper();
			input.enabled = false;
			// limitExceeded makes OnContinuePressed return immediately even if the input is
			// edited.
			limitExceeded = true;
		} else {
			limitExceeded = false;
		}
	}
	public void CloseDialog()
	{
		base.CloseDialog ();
		UTB_Constants.isDailogue = true;
		UTB_Constants.isDailogueOpen = false;
		gameObject.SetActive (false);
	}

	public void OnContinuePressed()
	{
		if (limitExceeded) {
			return;
		}
		EnteredName = input.text;
		if (EnteredName == null || EnteredName.Trim().Equals(string.Empty))
		{
			return;
		}

		string Validationcheck = isValidName(EnteredName);
		// isValidName returns empty when valid; a non-empty message is shown at the bottom.
		if (Validationcheck.Trim().Equals(string.Empty))
		{
			message.text = "Are you sure you want to change your base name as \"" + EnteredName + "\"";
			VerificationDialog.SetActive(true);
		}
		else
		{
			BottomMessage.text = Validationcheck;
		}
	}

	//Cheackling Name
	private string isValidName(string name)
	{
		string ValidationMessage = string.Empty;

		// Requires one or more ASCII letters or digits: "Tank 1" fails here because of the space,
		// while "Abc123" passes on to the length check.
		if (!Regex.IsMatch(name, @"^[a-zA-Z0-9]+$"))
		{
			ValidationMessage = "You can use only Letters and Numbers. No space or special character allowed";
			return ValidationMessage;
		}

		name = name.Replace(" ",string.Empty);
		// Allows 4 to 24 characters, so "abc" is too short and a 25-character name is too long.
		if(name.Trim().Length < 4)
		{
			ValidationMessage = "Name length is too short. Please enter name minimum of 4 characters";
		}
		else if (name.Trim().Length > 24)
		{
			ValidationMessage = "Name length is too large. Please enter name maximum of 24 characters";
		}
		return ValidationMessage;
	}

	public void OnVerifyClick()
	{
		UTB_PlayerController.getHud ().OnButtonPressedSound ();
		VerificationDialog.SetActive (false);
		CloseDialog ();
		UTB_PlayerController.getPlayerInfo().name = EnteredName;
		UTB_PlayerController.setPlayerInfo(UTB_PlayerController.getPlayerInfo());
        // Passes the entered name, 0 and an empty string to the base controller after the player
        // info has been saved locally.
        UTB_PlayerController.getBaseController().UpdatePlayerInfo(EnteredName, 0,string.Empty) ;
	}

	public void VerifyCancel()
	{
		UTB_PlayerController.getHud ().OnButtonPressedSound (); 
		VerificationDialog.SetActive(false);
	}

	public void OnCancelPressed()
	{
		// Cancel is ignored until the tutorial has reached its maximum step count.
		if (UTB_Constants.Tutorial_Num < UTB_Constants.TUTORIAL_STEPS_MAX_COUNT) {
			return;
		}
		UTB_PlayerController.getHud ().OnButtonPressedSound ();
		CloseDialog();
	}
}
