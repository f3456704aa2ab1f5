/// <summary>
/// Single-method contract that sets whether a player controller is AI driven.
/// </summary>
public interface IAI_PlayerController
{
    void SetAI_PLayerController(bool _isAI);
}
