/// <summary>
/// Four cases for virus colours, three spline walker modes, boss states and other small sets of
/// choices; explicit numbers keep each member's integer value fixed when members are reordered.
/// </summary>
public enum AudioType
{
    SoundEffect = 0,
    Music = 1,
}

public enum BezierControlPointMode
{
    Free = 0,
    Aligned = 1,
    Mirrored = 2,
}

public enum CameraView
{
    Selection = 0,
    Game = 1,
    Split = 2,
}

public enum FinalBossStates
{
    Idle = 0,
    Attack1 = 1,
    Attack2 = 2,
    Move = 3,
    Knockback = 4,
}

public enum SplineWalkerMode
{
    Once = 0,
    Loop = 1,
    PingPong = 2,
}

public enum Step
{
    Left = 0,
    Right = 1,
}

public enum VirusType
{
    Blue = 0,
    Purple = 1,
    Green = 2,
    Yellow = 3,
}
