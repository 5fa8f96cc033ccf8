namespace EverydayReward
{
	// The state of one day on the reward popup.
	public enum Status
	{
		Complete,
		Rewarding,
		Pending
	}
}
