/// <summary>
/// One state of a CharacterBase: the animation it plays, and what it does on entering, on each
/// frame and on leaving.
/// </summary>
public interface IStatus
{
    string mAnimName { get; }
    void OnEnter(CharacterBase character);
    void OnUpdate(CharacterBase character);
    void OnExit(CharacterBase character);
}
