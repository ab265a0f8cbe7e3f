/// <summary>
/// Pausing and resuming only set GameData.IsPause, which raises IsPauseChangeEvent.
/// </summary>
public class GameController : MonoSingletonBase<GameController>
{
	public void PauseGame() { GameData.Instance.IsPause = true; }

	public void ResumeGame() { GameData.Instance.IsPause = false; }
}
