/// <summary>
/// Game constants.
/// </summary>
public class Config {

	/// <summary>
	/// Saved under "NoAds" when the player buys "no ads"; any other value keeps ads on.
	/// </summary>
	public const int NO_ADS_CODE = 7391;
	public const int SCORE_MISSILE = 10;

	/// <summary>
	/// Base speed in units per second; fuel for a distance is counted at this speed.
	/// </summary>
	public const float PLAYER_SPEED = 40f;
	public const float PLANE_VOLUME = 0.6f;
	public const float PLANE_VOLUME_HEART = 0.3f;
	public const float PLANE_TILT_ANGLE = 35f;
}
