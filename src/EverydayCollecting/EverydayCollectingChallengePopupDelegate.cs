namespace EverydayCollecting
{
	// Raised by EverydayCollectingChallengePopup just before it is removed.
	public delegate void EverydayCollectingChallengePopupDelegate();
}
