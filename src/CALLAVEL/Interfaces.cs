namespace CALLAVEL
{
    /// <summary>
    /// Told by MarkerScript when its marker gains or loses focus or is touched.
    /// </summary>
    public interface IMarkerDelegate
    {
        void MarkerFocused(MarkerId markerId);
        void MarkerUnFocused(MarkerId markerId);
        void MarkerTouched(MarkerId markerId);
    }

    /// <summary>
    /// Told by WaterScript's rain clip: first when the user may go on, then when it ends.
    /// </summary>
    public interface IRainAnimationDelegate
    {
        void RainCompleted();
        void ShowButtonToProceed();
    }

    /// <summary>
    /// Told by WaterScript when the flood clip ends.
    /// </summary>
    public interface IFloodAnimationDelegate
    {
        void FloodCompleted();
    }

    /// <summary>
    /// Told by WaterScript when the explosion clip ends.
    /// </summary>
    public interface IExplosionAnimationDelegate
    {
        void ExplosionCompleted();
    }

    /// <summary>
    /// Told by WaterScript when the right-dam clip ends.
    /// </summary>
    public interface IRightDamAnimationDelegate
    {
        void RightDamAnimationCompleted();
    }

    /// <summary>
    /// Told by MolinosScript when the wind-turbine or solar-panel clip ends.
    /// </summary>
    public interface IMolinosAnimationDelegate
    {
        void MolinoAnimationCompleted();
        void PlacasSolaresAnimationCompleted();
    }

    /// <summary>
    /// Told by RiverGameScript and CanoeScript when the ride ends and when a flag is picked.
    /// </summary>
    public interface ICanoeAnimationDelegate
    {
        void CanoeCompleted();
        void CanoeScoreChanged(bool[] flagsPickedArray);
    }

    /// <summary>
    /// Marks a story step script.
    /// </summary>
    public interface IStoryStepScript
    {
    }
}
