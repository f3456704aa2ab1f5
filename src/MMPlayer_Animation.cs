/*
 * Integer codes MMPlayer writes to the Animator's "state" parameter; ANIMATOR_STAND is an alias
 * sharing IDLE's value 0.
 */
using UnityEngine;

public class MMPlayer_Animation : MonoBehaviour
{

		public enum Player_Animator{
			ANIMATOR_IDLE  = 0,
			ANIMATOR_RUN  = 1,
			ANIMATOR_ATTACK_F  = 2,
			ANIMATOR_JUMP  = 3,
			ANIMATOR_ATTACK_A = 4,
			ANIMATOR_ATTACK_Q = 5,
			ANIMATOR_ATTACK_W = 6,
			ANIMATOR_ATTACK_E = 7,
			ANIMATOR_ATTACK_R = 8,
			ANIMATOR_ATTACK_JUMP=9,
			ANIMATOR_BEATTACK = 10,
			ANIMATOR_FAIL = 11,
			ANIMATOR_GETUP = 12,
			ANIMATOR_STAND = ANIMATOR_IDLE,
		}


}
