/// <summary>
/// The play modes, numbered as MainMenu numbers them (GameManager casts MainMenu.playmode).
/// Classic is also called Normal; both are mode 0.
/// </summary>
public enum GameMode
{
	Normal = 0,
	Classic = 0,
	Flash = 1,
	Mirror = 2,
	Survival = 3,
	Shot = 4,
	Piano = 5
}
