/// <summary>
/// The buttons of the result popups, indexing UIPopupButtonGroup's children; None (-1) is no button.
/// </summary>
public enum PopupButtonType
{
	None = -1,
	City,
	Restart,
}
