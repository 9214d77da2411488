/// <summary>
/// Four alignment choices for content: left, right, centered or justified.
/// </summary>
internal enum ControlAlignment {
    Left,
    Right,
    Center,
    Justify
}
