using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts
{
	/// <summary>
	/// Controller for user input and flag
	/// disappearance
	/// </summary>
	public class CanoeController : MonoBehaviour
	{
		#region Public properties

        public FlagBehavior[] flags;
		


		/// <summary>
		/// Turn speed used to turn the boat
		/// </summary>
		public float turnSpeed = 45f;

		/// <summary>
		/// Speed used to move the boat forward or backward.
		/// </summary>
		public float moveSpeed = 0.05f;

		/// <summary>
		/// The boat speed when the game starts
		/// </summary>
		public float originalSpeed = 1.5f;

        /// <summary>
        /// Increses the speed of the boat for increseSpeedDuration seconds
        /// </summary>
        public float increseSpeedDuration = 3f;
		#endregion

		#region Private properties

		/// <summary>
		/// NavMeshAgent component attached to the boat and used to manage its movement
		/// </summary>
		private NavMeshAgent _navMeshAgent;

		/// <summary>
		/// Initial position of the boat when the game starts
		/// </summary>
        [SerializeField]
		private Transform _initialPosition;

        [SerializeField]
        private Transform _finishPoint;

		/// <summary>
		/// Represents if the boat must automatically hover its path. This way, it must provide input to hover its path.
		/// </summary>
        private bool _hasToMoveAutomatically;

        private float _input;

        private IEnumerator _speedBoostCoroutine;

        /// <summary>
        /// Reads and writes the NavMeshAgent speed directly, so it is only usable after Awake has
        /// run.
        /// </summary>
        public float Speed 
        {
            get { return _navMeshAgent.speed; }
            set { _navMeshAgent.speed = value; }
        }


        #endregion


        #region Private methods
        // Use this for initialization
        private void Awake()
		{
			_navMeshAgent = GetComponent<NavMeshAgent>();
           
			// Needs _initialPosition and every entry of flags assigned in the inspector.
			ResetCanoe();

            _hasToMoveAutomatically = false;
        }

        // Use this for initialization
        void Start () {
		
		}
	
		// Update is called once per frame
		void Update () {

            if (_hasToMoveAutomatically)
            {
                //if player provided input, move boat with user input
                if (Mathf.Abs(_input) > 0.01f)
                {
                    transform.Rotate(new Vector3(0f, _input * turnSpeed * Time.deltaTime, 0f));
                    _navMeshAgent.Move(new Vector3(moveSpeed * _input * Time.deltaTime, 0f, 0f));
                    // Turn off agent rotation so it does not swing the boat back toward its path.
                    // Then aim one unit ahead so the agent keeps going in the heading the player
                    // chose.
                    _navMeshAgent.updateRotation = false;
                    _navMeshAgent.SetDestination(transform.position + transform.forward);
                }
                else
                {
                    //if player didn't provide input, move autonomously
                    _navMeshAgent.updateRotation = true;
                    // With no input, the agent steers and rotates toward the finish point on its
                    // own.
                    _navMeshAgent.SetDestination(_finishPoint.position);
                }
            }
		}



        public void IncreseSpeed(float speed)
        {
            // Stop the running boost first so two coroutines never fight over Speed. The new boost
            // starts again from its full value.
            if(_speedBoostCoroutine !=null)
            {
                StopCoroutine(_speedBoostCoroutine);
                _speedBoostCoroutine = DoIncreseSpeed(speed);
                StartCoroutine(_speedBoostCoroutine);
            }
            else
            {
                _speedBoostCoroutine = DoIncreseSpeed(speed);
                StartCoroutine(_speedBoostCoroutine);
            }
        }

        IEnumerator DoIncreseSpeed(float speed)
        {
            float localTime = 0.0f;

            while (localTime < increseSpeedDuration)
            {
                localTime += Time.deltaTime;

                // Eases from the boost speed back to originalSpeed. With speed 3, originalSpeed
                // 1.5 and duration 3, after 1 s this gives Lerp(3, 1.5, 1/3) = 2.5.
                float step = (localTime / increseSpeedDuration);

                 Speed= Mathf.Lerp(speed, originalSpeed, step);

                yield return null;

            }
            yield return null;
            // Make sure the speed ends at exactly originalSpeed.
            Speed = originalSpeed;
            yield return null;
        }

		/// <summary>
		/// Called by canoe game controller to provide user input
		/// </summary>
		/// <param name="value">input value</param>
		public void SetInput(float value)
		{
			_input = value;
		}
		

		/// <summary>
		/// Activates boat canoe animation
		/// </summary>
		public void LaunchCanoeAnimation()
		{
            _hasToMoveAutomatically = true;
            _navMeshAgent.isStopped = false;
        }

        public void SetWayPoint(Transform wayPoint)
        {
            // Autonomous mode heads for this point from the next frame on.
            _finishPoint = wayPoint;
        }

		/// <summary>
		/// Stop the boat game
		/// </summary>
		public void StopGame()
		{
            _hasToMoveAutomatically = false;
            _navMeshAgent.isStopped = true;
            ResetCanoe();
		}

		/// <summary>
		/// Place the boat in the initial position and show all flags
		/// </summary>
		public void ResetCanoe()
		{
            // boat back to initial position; warped, as the agent would pull a moved transform back
            _navMeshAgent.Warp(_initialPosition.position);

            // show all flags again
            foreach (FlagBehavior flag in flags)
            {
                flag.Show();
            }
        }
		#endregion

	}
}
