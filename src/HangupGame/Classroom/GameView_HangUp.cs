/// <summary>
/// The classroom.
/// </summary>
public class GameView_HangUp : BaseGameView
{
}
