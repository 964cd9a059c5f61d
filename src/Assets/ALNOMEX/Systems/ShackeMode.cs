namespace Assets.ALNOMEX.Systems
{
    /// <summary>
    /// Which shakes the object shaker runs.
    /// </summary>
    public enum ShackeMode
    {
        Position,
        Rotation,
        Both
    }
}
