/// <summary>
/// Two visibility values, Visible and Unknown, numbered from 0.
/// </summary>
public enum Visibility
{
  Visible,
  Unknown
}
