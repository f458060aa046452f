/// <summary>
/// Enums naming sound subjects by material or UI, and top-level screen states.
/// </summary>
public enum SoundSubject
{
    Dirt,
    Sand,
    Water,
    Rock,
    Tree,
    Wood,
    Animal,
    Structure,
    Ice,
    Snow,
    UIButton,
}

public enum ScreenStates
{
    World,
    VIPPopup,
    Game,
    Purchase
}
