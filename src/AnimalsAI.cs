/*
 * Drives a wild animal with a per-frame state machine over a NavMeshAgent and an Animator. Start
 * caches the player, agent and animator and begins in Idle; Update then runs the handler for the
 * current state, and handlers change state by calling an Enter method that sets CurrentState, the
 * agent's speed and stop flag, and the "InputMagnitude" blend value. Idle and Patrol alternate
 * until an aggressive animal comes near the player, then Track and Attack chase and strike, while
 * other scripts call TakeDamage, DeadCall and the despawn methods from outside.
 */
using UnityEngine;
using UnityEngine.AI;

public class AnimalsAI : MonoBehaviour
{
	public enum EnemyState
	{
		Idle,
		Patrol,
		Attack,
		Track,
		Escape,
		Dead,
		Despawn,
	}

	/// <summary>
	/// Chooses which handler Update runs each frame; the Enter methods change it.
	/// </summary>
	public EnemyState CurrentState;

	[Header("Range Control")]
	public float MoveSpeed = 1f;
	public float TrackSpeed = 1f;
	public float AngularSpeed = 100f;
	/// <summary>
	/// Attack begins when the player is closer than StartAttackRange and ends once the distance
	/// reaches StopAttackRange, so a larger stop range keeps the animal from flickering between
	/// Track and Attack at the edge.
	/// </summary>
	public float StartAttackRange = 1f;
	public float StopAttackRange = 1f;
	public int Health = 100;
	[HideInInspector]public int MaxHealth;
	public int CurrentHealth;

	[Header("Partrol Range")]
	public float MinRandPos = 2f;
	public float MaxRandPos = 6f;
	public float PartrolRange = 20f;
	public float PartrolInterval = 5f;
	public float AttackInterval = 4f;
	public float TrackRange = 10f;
	public float EscapeRange = 8f;

	[Header("Enemy IsAggressive")]
	public bool IsAggressive = true;

	public float LookAtSpeed = 2f;

	Transform Trans;
	NavMeshAgent Agent;
	Animator AniCol;
	Transform PlayerTrans;

	[Header("Sound Clips")]
	public AudioClip DeadClip;
	public AudioClip AttackClip;
	public AudioClip EnterRangeClip;
	public AudioClip IdleClip;

	float BeforeTime;
	float LastEnterIdleTime;
	Vector3 PatrolPos;
	Vector3 TargetPos;
	Vector3 EscapePos;
	Vector3 EscapeTargetPos;
	float BeforeAttackTime;
	Vector3 lookAtPos;
	Quaternion lastRotation;
	Quaternion desiredRotation;
	float LastEnterTime;

	/// <summary>
	/// The animator may sit on a child object, so the children are searched when none is on this
	/// one.
	/// </summary>
	private void Start()
	{
		PlayerTrans = GameObject.FindGameObjectWithTag("Player").transform;
		Agent = GetComponent<NavMeshAgent>();
		Agent.speed = MoveSpeed;
		Agent.angularSpeed = AngularSpeed;
		Trans = transform;
		AniCol = GetComponent<Animator>();
		if (AniCol == null)
		{
			AniCol = GetComponentInChildren<Animator>();
		}

		EnterIdle();
	}

	private void Update()
	{
		switch (CurrentState)
		{
			case EnemyState.Idle:
				IdleState();
				break;

			case EnemyState.Patrol:
				PatrolState();
				break;

			case EnemyState.Attack:
				AttackState();
				break;

			case EnemyState.Escape:
				EscapeState();
				break;

			case EnemyState.Track:
				TrackState();
				break;

			case EnemyState.Dead:
				DeadState();
				break;
		}
	}

	/// <summary>
	/// BeforeTime marks the start of idling, which IdleState compares with PartrolInterval, e.g.
	/// entering at t=12 with an interval of 5 starts a patrol at t=17 or later.
	/// </summary>
	private void EnterIdle()
	{
		CurrentState = EnemyState.Idle;

		AniCol.SetFloat("InputMagnitude", 0);

		Agent.isStopped = true;

		BeforeTime = Time.time;

		if (Time.time - LastEnterIdleTime >= 10)
		{
			LastEnterIdleTime = Time.time;
		}
	}

	private void IdleState()
	{
		// An aggressive animal goes after a player who comes within TrackRange.
		if (IsAggressive && CanTrackOrAttack && GetDistance() <= TrackRange)
		{
			EnterTrack();
		}
		else if (Time.time - BeforeTime >= PartrolInterval)
		{
			EnterPatrol();
		}
	}

	private void EnterPatrol()
	{
		CurrentState = EnemyState.Patrol;

		// Half the time the animal walks (blend 0.1 and half MoveSpeed below), otherwise it runs
		// at full blend and MoveSpeed.
		int randomType = Random.Range(0, 2);
		if (randomType == 0) {
			AniCol.SetFloat("InputMagnitude", 0.1f);
		} else {
			AniCol.SetFloat("InputMagnitude", 1f);
		}

		float z = Random.Range(MinRandPos, MaxRandPos) * (Random.Range(0, 2) == 0 ? -1f : 1f);
		float x = Random.Range(MinRandPos, MaxRandPos) * (Random.Range(0, 2) == 0 ? -1f : 1f);

		// The target starts 10 units above the animal and lies MinRandPos to MaxRandPos away along
		// x and z, either way, e.g. from (0,0,0) with the 2..6 range it could be (3.5,10,-4.2);
		// the ray then drops up to PartrolRange onto the Default layer.
		TargetPos.Set(Trans.position.x + x, Trans.position.y + 10, Trans.position.z + z);


		bool hit = false;
		RaycastHit hitInfo;
	

		NavMeshHit nmHit = new NavMeshHit();
		if (Physics.Raycast(TargetPos, Vector3.down, out hitInfo, PartrolRange, LayerMask.GetMask("Default")))
		{
			// SamplePosition snaps the ground hit to the nearest NavMesh point within 2 units.
			hit = NavMesh.SamplePosition(hitInfo.point, out nmHit, 2f, NavMesh.AllAreas);
			PatrolPos = nmHit.position;

			Agent.SetDestination(PatrolPos);
			Agent.isStopped = false;

			if (randomType == 0) {
				Agent.speed = MoveSpeed / 2f;
			} else {
				Agent.speed = MoveSpeed;
			}

			// With no NavMesh point found, returning to Idle stops the agent, so the destination
			// just set is not followed.
			if (!hit)
			{
				EnterIdle();
			}
		}
		else
		{
			EnterIdle();
		}
	}

	private void PatrolState()
	{
		if (IsAggressive && CanTrackOrAttack && GetDistance() <= TrackRange)
		{
			EnterTrack();
		}
		// Until the path is computed, the remaining distance can read 0.
		else if (!Agent.pathPending && Agent.remainingDistance <= 0.2f)
		{
			EnterIdle();
		}
	}

	/// <summary>
	/// Works like EnterPatrol but always at MoveSpeed with blend 0.4, and the point is picked at
	/// random, not away from the player.
	/// </summary>
	private void EnterEscape()
	{
	
		CurrentState = EnemyState.Escape;

		AniCol.SetFloat("InputMagnitude", 0.4f);

		float z = Random.Range(MinRandPos, MaxRandPos) * (Random.Range(0, 2) == 0 ? -1f : 1f);
		float x = Random.Range(MinRandPos, MaxRandPos) * (Random.Range(0, 2) == 0 ? -1f : 1f);

		EscapeTargetPos.Set(Trans.position.x + x, Trans.position.y + 10, Trans.position.z + z);

		bool hit = false;
		RaycastHit hitInfo;
	

		NavMeshHit nmHit = new NavMeshHit();
		if (Physics.Raycast(EscapeTargetPos, Vector3.down, out hitInfo, PartrolRange, LayerMask.GetMask("Default")))
		{
			hit = NavMesh.SamplePosition(hitInfo.point, out nmHit, 2f, NavMesh.AllAreas);
			EscapePos = nmHit.position;

			Agent.SetDestination(EscapePos);
			Agent.isStopped = false;

			Agent.speed = MoveSpeed;

			if (!hit)
			{
				EnterIdle();
			}
		}
		else
		{
			EnterIdle();
		}
	}

	/// <summary>
	/// Escape ends once the player is at least EscapeRange away or the agent reaches its point,
	/// whichever comes first.
	/// </summary>
	private void EscapeState()
	{
		if (GetDistance() >= EscapeRange)
		{
			EnterIdle();
		}

		if (!Agent.pathPending && Agent.remainingDistance <= 0.2f)
		{
			EnterIdle();
		}
	}

	private void EnterAttack()
	{
		Agent.isStopped = true;
		AniCol.SetFloat("InputMagnitude", 0);

		CurrentState = EnemyState.Attack;
		// Zero marks that no attack has happened yet, so AttackState fires the first attack on the
		// first frame it runs.
		BeforeAttackTime = 0;
	}

	private void AttackState()
	{
		if (GetDistance() >= StopAttackRange)
		{
			EnterTrack();
		}
		else
		{
			LookAtTarget();

			// With AttackInterval 4, an attack at t=20 lets the next trigger fire at t=24 or later
			// while the player stays in range.
			if (Time.time - BeforeAttackTime >= AttackInterval || BeforeAttackTime == 0)
			{
				BeforeAttackTime = Time.time;

				AniCol.SetTrigger("StartAttack");
			}
		}
	}

	void LookAtTarget()
	{
		lookAtPos = PlayerTrans.position;
		lookAtPos.y = Trans.position.y;

		Vector3 dir = lookAtPos - Trans.position;

		// A player straight above or below leaves dir zero, which gives LookRotation no direction,
		// so the previous desired rotation is kept.
		if (dir != Vector3.zero && dir.sqrMagnitude> 0f)
		{
			desiredRotation = Quaternion.LookRotation(dir, Vector3.up);
		}

		// The factor is LookAtSpeed * deltaTime, e.g. 2 * 0.016 = 0.032 per frame, so turning
		// eases in from the current facing and depends on frame time.
		lastRotation = Quaternion.Slerp(Trans.rotation, desiredRotation, LookAtSpeed * Time.deltaTime);

		Trans.rotation = lastRotation;
	}

	private void EnterTrack()
	{
		CurrentState = EnemyState.Track;

		Agent.isStopped = false;

		Agent.speed = TrackSpeed;
		AniCol.SetFloat("InputMagnitude", 1);

		if (Time.time - LastEnterTime >= 5f)
		{
			LastEnterTime = Time.time;
		}
	}

	/// <summary>
	/// While in range, the destination is refreshed every frame to the NavMesh point nearest the
	/// player; if none lies within 2 units, the old destination stays.
	/// </summary>
	private void TrackState()
	{
		if (GetDistance() < StartAttackRange)
		{
			EnterAttack();
		}
		else if (GetDistance() > TrackRange)
		{
			EnterIdle();
		}
		else
		{
			NavMeshHit nmHit = new NavMeshHit();
			bool hit = NavMesh.SamplePosition(PlayerTrans.position, out nmHit, 2f, NavMesh.AllAreas);

			if (!hit)
			{
				Debug.LogWarning("No SamplePosition ========= ");
				return;
			}

			if (Agent.isStopped)
			{
				Agent.isStopped = false;
			}

			Agent.SetDestination(nmHit.position);
		}
	}

	private void EnterDead()
	{
		CurrentState = EnemyState.Dead;

		Agent.isStopped = true;

	}

	/// <summary>
	/// Sets the Dead trigger each frame until the current or next state on layer 0 carries the
	/// "Dead" tag, so it is not set again once the death transition has started.
	/// </summary>
	private void DeadState()
	{
		AnimatorStateInfo currentstateInfo = AniCol.GetCurrentAnimatorStateInfo(0);
		if (!currentstateInfo.IsTag("Dead"))
		{
			if (!AniCol.GetNextAnimatorStateInfo(0).IsTag("Dead"))
			{
				AniCol.SetFloat("InputMagnitude", 0);
				AniCol.SetTrigger("Dead");
			}
		}
	}

	float GetDistance()
	{
		if (PlayerTrans == null)
		{
			Debug.LogWarning("None Player");
			// With no player, 1000 is returned so every range check fails unless a range is set
			// above it.
			return 1000f;
		}

		return Vector3.Distance(Trans.position, PlayerTrans.position);
	}

	bool CanTrackOrAttack
	{
		get
		{
			if (PlayerTrans == null)
			{
				Debug.LogWarning("None Player");
				return false;
			}

			return true;
		}
	}

	/// <summary>
	/// The argument replaces CurrentHealth rather than being subtracted, and death is decided only
	/// through DeadCall. Calls after death are ignored. A passive animal flees; an aggressive one
	/// starts tracking even from beyond TrackRange, but TrackState returns it to Idle on the next
	/// frame if the player is still farther than that.
	/// </summary>
	public void TakeDamage(int currentHealth)
	{
		if (CurrentState == EnemyState.Dead)
			return;

		CurrentHealth = currentHealth;

		if (!IsAggressive)
		{
			EnterEscape();
		}
		else if (CanTrackOrAttack)
		{
			EnterTrack();
		}
	}

	/// <summary>
	/// A second call after death does nothing.
	/// </summary>
	public void DeadCall()
	{
		if (CurrentState == EnemyState.Dead)
			return;

		EnterDead();
	}

	/// <summary>
	/// Invoke finds Despawn by name, so the string must match the method name.
	/// </summary>
	public void DestroyCall()
	{
		Invoke("Despawn", 10f);
	}

	/// <summary>
	/// A pending despawn is cancelled while the animal is being eaten; ExitEatingState restarts the
	/// full ten-second delay.
	/// </summary>
	public void EnterEatingState()
	{
		if (IsInvoking("Despawn"))
		{
			CancelInvoke("Despawn");
		}
	}

	public void ExitEatingState()
	{
		Invoke("Despawn", 10f);
	}

	public void Despawn()
	{
		// A scheduled call that arrives after the object is already inactive returns here.
		if (gameObject.activeSelf == false)
			return;

		// This cancels every pending Invoke on this component, then takes the animal out of the
		// scene.
		CancelInvoke();
		gameObject.SetActive(false);
	}
}
