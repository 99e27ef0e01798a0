/// <summary>
/// Three-call contract for setting up, tearing down and refreshing an implementer's state.
/// </summary>
public interface IStateMachine
{
  void Initialize();
  void Shutdown();
  void Refresh();
}
