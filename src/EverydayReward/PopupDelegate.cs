namespace EverydayReward
{
	// Raised by Popup once its hide animation ends.
	public delegate void PopupDelegate();
}
