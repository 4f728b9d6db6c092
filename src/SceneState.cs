/// <summary>
/// Where the player is; CMDPage is the command page.
/// </summary>
public enum SceneState
{
	None,
	CMDPage
}
