/// <summary>
/// Ids that SoundManager.PlaySound handles.
/// </summary>
public class SoundConstants
{
	public const int BUTTON_SOUND = 0;
	public const int LEVEL_COMPLETION_SOUND = 1;
	public const int LEVEL_FAIL_SOUND = 2;
	public const int TEXT_APPEAR_SOUND = 4;
	public const int GARAGE_BUTTON_CLICK_SOUND = 43;
}
