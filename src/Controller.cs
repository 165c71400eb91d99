/// <summary>
/// Identifies which of the two players' input sets a script listens to.
/// </summary>
public enum Controller
{
    CONTROLLER1,
    CONTROLLER2,
}
