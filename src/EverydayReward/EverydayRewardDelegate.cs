namespace EverydayReward
{
	// Raised by Client when the reward popup closes or no reward is due.
	public delegate void EverydayRewardDelegate();
}
