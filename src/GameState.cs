/// <summary>
/// Base of the app states. AppManager enters and exits them one at a time; the Toolbox
/// registration of ToolboxRegistrable stays in force, since no OnEnable or OnDisable is declared here.
/// </summary>
public class GameState : ToolboxRegistrable
{
    /// <summary>
    /// Called by AppManager when this state becomes the current one.
    /// </summary>
    public virtual void EnterState()
    {
    }

    /// <summary>
    /// Called by AppManager when another state takes over.
    /// </summary>
    public virtual void ExitState()
    {
    }

    public virtual void ResetState()
    {
    }
}
