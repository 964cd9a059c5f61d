using UnityEngine;
using System;
using UnityEngine.Events;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Assets.ALNOMEX.Systems
{
	public abstract class GenericInterval<T> 
	{
        public IntervalType type;
        public T min;
        public T max;

        protected T _value;
        protected bool _isValueCalculated;

		protected GenericInterval () 
		{

		}

		#region Public Methods
		public abstract T GetValue();
		#endregion
	}

	[Serializable]

	public class IntIntervalClass : GenericInterval<int> 
	{

		public IntIntervalClass ()
		{

		}

		#region Public Methods

		public override int GetValue () 
		{
            switch (type)
            {
                case IntervalType.Fixed:
                    _value = min;
                    break;
                case IntervalType.RangedFixed:
                    if (!_isValueCalculated)
                    {
                        _value = UnityEngine.Random.Range(min, max + 1);
                        _isValueCalculated = true;
                    }
                    break;
                case IntervalType.RangedRandom:
                    _value = UnityEngine.Random.Range(min, max + 1);
                    break;
            }
            return _value;
        }


		#endregion

	}

	[Serializable]

	public class FloatInterval : GenericInterval<float> 
	{
		public FloatInterval (float minValue, float maxValue, IntervalType intervalType) 
		{
			min = minValue;
			max = maxValue;
			type = intervalType;
		}

		#region Public Methods

		public override float GetValue () 
		{
            switch (type)
            {
                case IntervalType.Fixed:
                    _value = min;
                    break;
                case IntervalType.RangedFixed:
                    if (!_isValueCalculated)
                    {
                        _value = UnityEngine.Random.Range(min, max);
                        _isValueCalculated = true;
                    }
                    break;
                case IntervalType.RangedRandom:
                    _value = UnityEngine.Random.Range(min, max);
                    break;
            }
            return _value;
        }


		#endregion

	}

	[Serializable]

	public class Vector3Interval : GenericInterval<Vector3> 
	{

		public Vector3Interval ()
		{

		}

		#region Public Methods

		public override Vector3 GetValue() 
		{
            switch (type)
            {
                case IntervalType.Fixed:
                    _value = min;
                    break;
                case IntervalType.RangedFixed:
                    if (!_isValueCalculated)
                    {
                        _value.x = UnityEngine.Random.Range(min.x, max.x);
                        _value.y = UnityEngine.Random.Range(min.y, max.y);
                        _value.z = UnityEngine.Random.Range(min.z, max.z);
                        _isValueCalculated = true;
                    }
                    break;
                case IntervalType.RangedRandom:
                    _value.x = UnityEngine.Random.Range(min.x, max.x);
                    _value.y = UnityEngine.Random.Range(min.y, max.y);
                    _value.z = UnityEngine.Random.Range(min.z, max.z);
                    break;
            }
            return _value;
        }


		#endregion

	}
}
