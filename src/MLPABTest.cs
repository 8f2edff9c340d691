/// <summary>
/// A/B tests the player can be bucketed in (see MLPABTestManager).
/// USER_199 is the price test under the name the store and analytics use.
/// </summary>
public enum MLPABTest
{
	USER_PRICE,
	USER_COINS_PER_STARS,
	USER_DAILY_CHALLENGE,
	USER_199 = USER_PRICE
}
