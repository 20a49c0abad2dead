namespace Spine
{
    /// <summary>
    /// The lose screen shows the same two values as the win screen.
    /// </summary>
    public class SystemLoseController : SystemWinController
    {
    }
}
