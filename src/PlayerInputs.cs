/// <summary>
/// Each side's press is a flag, set by its Down handler and cleared by its Up handler.
/// </summary>
public class PlayerInputs : MonoSingletonBase<PlayerInputs>
{
	public bool isLeftDown = false;
	public bool isRightDown = false;

	public void OnLeftInputDown() { isLeftDown = true; }

	public void OnLeftInputUp() { isLeftDown = false; }

	public void OnRightInputDown() { isRightDown = true; }

	public void OnRightInputUp() { isRightDown = false; }
}
