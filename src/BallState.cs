/// <summary>
/// The two states Ball.ChangeState switches between: held on a paddle, or flying.
/// </summary>
public enum BallState { Idle, Fly }
