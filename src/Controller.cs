/// <summary>
/// Identifies which of the two players something belongs to.
/// </summary>
public enum Controller
{
    PLAYER_1,
    PLAYER_2,
}
