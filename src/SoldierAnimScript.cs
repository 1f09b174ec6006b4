/*
 * Sets the Animator's "Anim" integer from the state constants, starting at run; the last state set
 * decides which death animation a sitting-death request plays.
 */
using UnityEngine;

public class SoldierAnimScript : MonoBehaviour
{
	public const int A_RUN = 0;
	public const int A_IDLE = 1;
	public const int A_FIRE_POSE = 2;
	public const int A_FIRE = 3;
	public const int A_SITIDLE = 4;

	public const int A_DEATHSTANDING = 10;
	public const int A_DEATHSITTING = 11;

	protected Animator animator;
	protected int lastAnimState;

	void Start () 
	{
		animator = GetComponent<Animator>();
		animator.SetInteger("Anim", A_RUN);
	}

	public void setAnimState(int state)
	{
		// Right after run, a sitting death (11) is played as the standing death (10).
		if (state == A_DEATHSITTING && lastAnimState == A_RUN)
		{
			state = A_DEATHSTANDING;
		}

		animator.SetInteger("Anim", state);
		lastAnimState = state;
	}

	void OnEnable()
	{
		lastAnimState = A_RUN;
	}

	void Update()
	{
	}
}
