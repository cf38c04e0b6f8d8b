// Stand-in for GoKit's ease types (those the game uses).
public enum GoEaseType
{
    Linear,
    SineIn,
    SineOut
}
