/// <summary>
/// Indices into UIManager's panels of the main state's panels, after the state panels.
/// </summary>
public enum MainPanels
{
    SQUARES = 4,
    LAYERS_PANEL = 5
}
