public enum ProgressBarState
{
    Null,
    Working,
    Complete,
}

public interface IProgressBarBetter
{
}

/// <summary>
/// An item of a weighted draw.
/// </summary>
public interface IProbChooseable
{
    float GetPow();
}

// Namespaces that the game's files import and that hold nothing here.
namespace GameEventSystem { }
