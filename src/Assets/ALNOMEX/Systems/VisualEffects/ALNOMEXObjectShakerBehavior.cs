/*
 * Shakes the GameObject's local position, local rotation or both for a time, using per-frame
 * coroutines. Each shake's strength follows an AnimationCurve, and its ranges come from interval
 * objects. StartShake first kills any tracked jobs, then wraps the chosen coroutines in Job
 * objects; when a job completes, the matching finished event is raised unless the job was killed.
 * DoShake starts the same coroutines untracked instead. Every coroutine draws random per-axis
 * offsets scaled by magnitude and a damper. At the end it resets the transform to the local origin
 * or to the identity rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Assets.ALNOMEX.Systems;

namespace Assets.ALNOMEX.Systems.VisualEffects
{
    [Serializable]
	public class PositionProperties
	{
        /// <summary>
        /// Read again for each axis on each frame. With RangedRandom every read draws a new vector;
        /// with RangedFixed the first draw is kept for the life of this interval object, so later
        /// shakes repeat it.
        /// </summary>
        public Vector3Interval magnitude;
	    /// <summary>
	    /// Compared against elapsed every frame, so a RangedRandom duration moves the end point
	    /// from frame to frame.
	    /// </summary>
	    public FloatInterval duration;
	    public AnimationCurve curve;
	}

    /// <summary>
    /// Same roles as PositionProperties, except that magnitude is in Euler degrees and is not
    /// divided by 10.
    /// </summary>
    [Serializable]
	public class RotationProperties
	{
        [SerializeField]
        public Vector3Interval magnitude;
        [SerializeField]
        public FloatInterval duration;
        [SerializeField]
	    public AnimationCurve curve;
	}


    public class ALNOMEXObjectShakerBehavior : MonoBehaviour
    {
        public delegate void OnShakePositionBeginEventHandler(object source, EventArgs args);
        public delegate void OnShakePositionFinishedEventHandler(object source, EventArgs args);

        public delegate void OnShakeRotationBeginEventHandler(object source, EventArgs args);
        public delegate void OnShakeRotationFinishedEventHandler(object source, EventArgs args);

        public event OnShakePositionBeginEventHandler ShakePositionBegin;
        public event OnShakePositionFinishedEventHandler ShakePositionFinished;

        public event OnShakeRotationBeginEventHandler ShakeRotationBegin;
        public event OnShakeRotationFinishedEventHandler ShakeRotationFinished;

        /// <summary>
        /// Chooses the coroutines that the parameterless DoShake and StartShake run; the StartShake
        /// overload with arguments uses its own shakeMode instead.
        /// </summary>
        public ShackeMode mode;

        /// <summary>
        /// When true, Start calls StartShake once, so the shake is tracked and StopShake can end
        /// it.
        /// </summary>
        [SerializeField]
        private bool _automatic;
        [SerializeField]
        private PositionProperties _position;
        [SerializeField]
        private RotationProperties _rotation;

        /// <summary>
        /// The running position and rotation jobs. StopShake kills both, and each one's completion
        /// decides whether its finished event is raised.
        /// </summary>
        private Job _rotationJob;
        private Job _positionJob;

        #region properties

        public bool Automatic
        {
            get
            {
                return _automatic;
            }
            set
            {
                _automatic = value;
            }
        }

        /// <summary>
        /// The parameterless coroutines read _position on every frame, so assigning a new object
        /// mid-shake takes effect from the next frame.
        /// </summary>
        public PositionProperties Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        public RotationProperties Rotation
        {
            get
            {
                return _rotation;
            }
            set
            {
                _rotation = value;
            }
        }

        #endregion



        void Start() 
		{
			if (_automatic)
				StartShake ();
        }

        #region public behavior methods

        /// <summary>
        /// Uses StartCoroutine directly and stores nothing in _positionJob or _rotationJob, so
        /// StopShake cannot end these shakes and no finished event is raised. Both runs the two
        /// coroutines in parallel.
        /// </summary>
        public void DoShake()
        {
            switch (mode)
            {
                case ShackeMode.Position:
                    StartCoroutine(DoShakePosition());
                    break;
                case ShackeMode.Rotation:
                    StartCoroutine(DoShakeRotation());
                    break;
                case ShackeMode.Both:
                    StartCoroutine(DoShakePosition());
                    StartCoroutine(DoShakeRotation());
                    break;
            }
        }

        public void StartShake()
        {
            // Kills earlier tracked shakes so they stop writing the transform alongside the new
            // one; the finished events of killed jobs are suppressed.
            StopShake();

            switch(mode)
            {
                case ShackeMode.Position:
                    StartShakePosition();
                    break;
                case ShackeMode.Rotation:
                    StartShakeRotation();
                    break;
                case ShackeMode.Both:
                    StartShakePosition();
                    StartShakeRotation();
                    break;
            }
        }

        public void StartShake(Vector3Interval magnitudeIntervalPosition, FloatInterval durationIntervalPosition, AnimationCurve positionCurve,
                                Vector3Interval magnitudeIntervalRotation, FloatInterval durationIntervalRotation, AnimationCurve rotationCurve,
                                ShackeMode shakeMode)
        {
            StopShake();

            // Only the arguments for the chosen mode are read; for example, Position never touches
            // the three rotation arguments.
            switch (shakeMode)
            {
                case ShackeMode.Position:
                    StartShakePosition(magnitudeIntervalPosition, durationIntervalPosition, positionCurve);
                    break;
                case ShackeMode.Rotation:
                    StartShakeRotation(magnitudeIntervalRotation, durationIntervalRotation, rotationCurve);
                    break;
                case ShackeMode.Both:
                    StartShakePosition(magnitudeIntervalPosition, durationIntervalPosition, positionCurve);
                    StartShakeRotation(magnitudeIntervalRotation, durationIntervalRotation, rotationCurve);
                    break;
            }

        }

        public void StopShake()
        {
            // Each job field stays null until its first start, hence the checks; the fields are
            // never cleared afterwards.
            if (_rotationJob != null)
                _rotationJob.Kill();
            if (_positionJob != null)
                _positionJob.Kill();
        }

        public void StartShakePosition()
        {
			// Does not kill an earlier position job itself; StartShake does that before calling
			// here.
			_positionJob = Job.Make(DoShakePosition ());
			// Links the job's completion to ShakePositionFinished through the jobWasKilled check
			// in OnShakePositionFinished.
			_positionJob.jobComplete += OnShakePositionFinished;
        }

        public void StartShakePosition(Vector3Interval magnitudeInterval, FloatInterval durationInterval, AnimationCurve positionCurve)
        {
			_positionJob = Job.Make(DoShakePosition(magnitudeInterval,durationInterval,positionCurve));
			_positionJob.jobComplete += OnShakePositionFinished;
        }

        public void StartShakeRotation()
		{
			_rotationJob = Job.Make(DoShakeRotation());
			_rotationJob.jobComplete += OnShakeRotationFinished; 
        }

        public void StartShakeRotation(Vector3Interval magnitudeInterval, FloatInterval durationInterval, AnimationCurve rotationCurve)
        {
			_rotationJob = Job.Make(DoShakeRotation(magnitudeInterval, durationInterval, rotationCurve));
			_rotationJob.jobComplete += OnShakeRotationFinished; 
        }

		#endregion

		#region coroutines

		private IEnumerator DoShakePosition() 
		{
			OnShakePositionBegin ();

			float elapsed = 0.0f;

			// The rest pose is the local origin, not the position held before the shake, so the
			// object ends at (0,0,0) relative to its parent.
			Vector3 restPosition = Vector3.zero;

			// A duration of 0 or less fails this test at once, so only the reset below runs.
			while (elapsed < _position.duration.GetValue())
			{
				// Time.deltaTime is scaled time, so the shake slows or pauses with Time.timeScale.
				elapsed += Time.deltaTime;          

				// Can pass 1 on the last frame: with duration 1, elapsed 0.98 plus a 0.05 frame
				// gives 1.03.
				float percentComplete = elapsed / _position.duration.GetValue();  
				float curveValue = _position.curve.Evaluate(percentComplete);

				// The damper stays 1 while curveValue is at most 0.5, then falls linearly to 0 at
				// 1. For curveValue 0.25, clamp(-0.5, 0, 0.25) is 0, so the damper is 1; 0.75
				// gives 0.5, so the damper is 0.5; 1 gives a damper of 0.
				float damper = 1.0f - Mathf.Clamp(2.0f * curveValue - 1.0f, 0.0f, curveValue);

				float x = restPosition.x;

				// An axis with magnitude 0 or less keeps the rest value. With RangedRandom, this
				// check and the scaling below read two separate draws.
				if(_position.magnitude.GetValue().x > 0.0f)
				{
					// Each axis uses a component of a fresh random point in the unit sphere, so it
					// lies in [-1, 1].
					x = UnityEngine.Random.insideUnitSphere.x;
					// The division by 10 means a magnitude of 1 gives at most 0.1 units of offset
					// at full damper.
					x *= _position.magnitude.GetValue().x * damper / 10;
				}

				float y = restPosition.y;

				if(_position.magnitude.GetValue().y > 0.0f)
				{
					y = UnityEngine.Random.insideUnitSphere.y;
					y *= _position.magnitude.GetValue().y * damper / 10;
				}

				float z = restPosition.z;

				if(_position.magnitude.GetValue().z > 0.0f)
				{
					z = UnityEngine.Random.insideUnitSphere.z;
					z *= _position.magnitude.GetValue().z * damper / 10;
				}

				// Sets an absolute local position each frame, overwriting any other change to
				// localPosition during the shake.
				transform.localPosition = new Vector3(x, y, z);

				yield return null;
			}

			// The extra yield after this reset makes the coroutine end one frame later.
			transform.localPosition = restPosition;

            yield return null;
		}

		/// <summary>
		/// Same steps as the parameterless version, but reads the caller's intervals and curve. A
		/// RangedFixed interval reused across calls therefore keeps its first draw.
		/// </summary>
		private IEnumerator DoShakePosition(Vector3Interval magnitudeInterval, FloatInterval durationInterval, AnimationCurve positionCurve) 
		{
			OnShakePositionBegin ();

			float elapsed = 0.0f;

			Vector3 restPosition = Vector3.zero;

			while (elapsed < durationInterval.GetValue())
			{
				elapsed += Time.deltaTime;          

				float percentComplete = elapsed / durationInterval.GetValue();  
				float curveValue = positionCurve.Evaluate(percentComplete);

				float damper = 1.0f - Mathf.Clamp(2.0f * curveValue - 1.0f, 0.0f, curveValue);

				float x = restPosition.x;

				if(magnitudeInterval.GetValue().x > 0.0f)
				{
					x = UnityEngine.Random.insideUnitSphere.x;
					x *= magnitudeInterval.GetValue().x * damper / 10;
				}

				float y = restPosition.y;

				if(magnitudeInterval.GetValue().y > 0.0f)
				{
					y = UnityEngine.Random.insideUnitSphere.y;
					y *= magnitudeInterval.GetValue().y * damper / 10;
				}

				float z = restPosition.z;

				if(magnitudeInterval.GetValue().z > 0.0f)
				{
					z = UnityEngine.Random.insideUnitSphere.z;
					z *= magnitudeInterval.GetValue().z * damper / 10;
				}

				transform.localPosition = new Vector3(x, y, z);

				yield return null;
			}

			transform.localPosition = restPosition;

			yield return null;
		}

		private IEnumerator DoShakeRotation()
		{
			OnShakeRotationBegin ();

			float elapsed = 0.0f;

			// Identity has x, y and z equal to 0, so an axis without magnitude gets an Euler angle
			// of 0.
			Quaternion restRotation = Quaternion.identity;

			while (elapsed < _rotation.duration.GetValue())
			{
				elapsed += Time.deltaTime;          

				float percentComplete = elapsed / _rotation.duration.GetValue();  

				// We want to reduce the shake from full power to 0 starting half way through
				float curveValue = _rotation.curve.Evaluate(percentComplete);

				float damper = 1.0f - Mathf.Clamp(2.0f * curveValue - 1.0f, 0.0f, curveValue);

				float x =  restRotation.x;

				if(_rotation.magnitude.GetValue().x > 0.0f)
				{
					x = UnityEngine.Random.insideUnitSphere.x;
					// There is no division by 10 here: a magnitude of 10 gives up to plus or minus
					// 10 degrees on that axis at full damper.
					x *= _rotation.magnitude.GetValue().x * damper;
				}

				float y =  restRotation.y;

				if(_rotation.magnitude.GetValue().y > 0.0f)
				{
					y = UnityEngine.Random.insideUnitSphere.y;
					y *= _rotation.magnitude.GetValue().y * damper;
				}

				float z =  restRotation.z;

				if(_rotation.magnitude.GetValue().z > 0.0f)
				{
					z = UnityEngine.Random.insideUnitSphere.z;
					z *= _rotation.magnitude.GetValue().z * damper;
				}                                                                                                     

				// Replaces the whole local rotation each frame with the three random angles, in
				// degrees.
				transform.localRotation = Quaternion.Euler(x, y, z);

				yield return null;
			}

			// Resets to identity, not to the rotation held before the shake.
			transform.localRotation = restRotation;

			yield return null;
		}

        /// <summary>
        /// Mirrors DoShakeRotation, using the passed intervals and curve in place of _rotation.
        /// </summary>
        private IEnumerator DoShakeRotation(Vector3Interval magnitudeInterval, FloatInterval durationInterval, AnimationCurve rotationCurve)
        {
            OnShakeRotationBegin();

            float elapsed = 0.0f;

            Quaternion restRotation = Quaternion.identity;

            while (elapsed < durationInterval.GetValue())
            {
                elapsed += Time.deltaTime;

                float percentComplete = elapsed / durationInterval.GetValue();

                // We want to reduce the shake from full power to 0 starting half way through
                float curveValue = rotationCurve.Evaluate(percentComplete);

                float damper = 1.0f - Mathf.Clamp(2.0f * curveValue - 1.0f, 0.0f, curveValue);

                float x = restRotation.x;

                if (magnitudeInterval.GetValue().x > 0.0f)
                {
                    x = UnityEngine.Random.insideUnitSphere.x;
                    x *= magnitudeInterval.GetValue().x * damper;
                }

                float y = restRotation.y;

                if (magnitudeInterval.GetValue().y > 0.0f)
                {
                    y = UnityEngine.Random.insideUnitSphere.y;
                    y *= magnitudeInterval.GetValue().y * damper;
                }

                float z = restRotation.z;

                if (magnitudeInterval.GetValue().z > 0.0f)
                {
                    z = UnityEngine.Random.insideUnitSphere.z;
                    z *= magnitudeInterval.GetValue().z * damper;
                }

                transform.localRotation = Quaternion.Euler(x, y, z);

                yield return null;
            }

            transform.localRotation = restRotation;

            yield return null;
        }

		#endregion

		#region event recievers

		/// <summary>
		/// Called from the coroutine's first step, before any offset is applied.
		/// </summary>
		protected virtual void OnShakePositionBegin()
		{
			if (ShakePositionBegin != null)
				ShakePositionBegin (this, EventArgs.Empty);
		}

        protected virtual void OnShakeRotationBegin()
        {
			if (ShakeRotationBegin != null)
				ShakeRotationBegin (this, EventArgs.Empty);
        }

		/// <summary>
		/// The flag comes from the job's jobComplete event. A kill from StopShake, including the
		/// one that starts StartShake, suppresses ShakePositionFinished.
		/// </summary>
		protected virtual void OnShakePositionFinished(bool jobWasKilled)
		{
			if (ShakePositionFinished != null)
				if (!jobWasKilled)
					ShakePositionFinished (this, EventArgs.Empty);
		}

		/// <summary>
		/// Applies the same kill rule to ShakeRotationFinished.
		/// </summary>
		protected virtual void OnShakeRotationFinished(bool jobWasKilled)
		{
			if (ShakeRotationFinished != null)
				if (!jobWasKilled)
					ShakeRotationFinished (this, EventArgs.Empty);
		}

		#endregion
    }
}
