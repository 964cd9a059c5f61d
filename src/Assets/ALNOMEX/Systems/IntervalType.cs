namespace Assets.ALNOMEX.Systems
{
    /// <summary>
    /// How an interval gives its value: always min, one draw between min and max kept, or a new draw on each read.
    /// </summary>
    public enum IntervalType
    {
        Fixed,
        RangedFixed,
        RangedRandom
    }
}
