/// <summary>
/// Holds the player's state flags. Shield and Shapeshift each set their flag and schedule its
/// reset: 5 seconds later for the shield, GameData.changeToCarTime later for the shapeshift. The
/// pending reset is cancelled first, so a repeated call restarts the timer instead of ending early.
/// </summary>
public class PlayerController : MonoSingletonBase<PlayerController>
{
	public enum PlayerState { Run, Buffer }

	public PlayerState playerState = PlayerState.Run;
	public bool IsCanTouch = true;
	public bool isPlayerPause = false;
	public bool IsShielding = false;
	public bool IsSharpshifting = false;
	public bool InvincibleSpeedUp = false;
	public bool BInvisible = false;
	public float continueCrashFlyCarLimitTime = 2f;
	float shieldTime = 5f;

	public void Shield()
	{
		IsShielding = true;
		CancelInvoke("ShieldEnd");
		Invoke("ShieldEnd", shieldTime);
	}

	void ShieldEnd() { IsShielding = false; }

	public void Shapeshift()
	{
		IsSharpshifting = true;
		CancelInvoke("ShapeshiftEnd");
		Invoke("ShapeshiftEnd", GameData.Instance.changeToCarTime);
	}

	void ShapeshiftEnd() { IsSharpshifting = false; }
}
