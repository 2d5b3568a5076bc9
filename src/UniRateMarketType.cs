/// <summary>
/// App store to target, either Google Play or Amazon Appstore.
/// </summary>
public enum UniRateMarketType 
{
	GooglePlay,
	AmazonAppstore,
}
